using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers
{
    public static class BindingSourceExtensions
    {
        /// <summary>
        /// Binds a combo list of the form that owns the binding source (each combo gets a list of its
        /// own): the blank item first, then the data, shown by displayMember and valued by valueMember. A new form starts on the blank item; a form
        /// showing a record starts with no item picked, so the record's own value can be set.
        /// </summary>
        public static Task DataSourceStructure<T>(this BindingSource bindingSource, ComboBox combo, IEnumerable<T> data,
            string valueMember, string displayMember, T emptyItem, bool isFormNewOrNull)
        {
            var items = new List<T> { emptyItem };
            items.AddRange(data);
            combo.DataSource = null;
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = items;
            combo.SelectedIndex = isFormNewOrNull ? 0 : -1;
            return Task.CompletedTask;
        }
    }
}
