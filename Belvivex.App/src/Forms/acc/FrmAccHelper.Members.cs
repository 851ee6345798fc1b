using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// Member of the accounting helper form that its button handler calls and that the form
    /// does not define.
    /// </summary>
    public partial class FrmAccHelper
    {
        /// <summary>
        /// Offers the helper document types (IsAccHelper) and applies the chosen one: its name,
        /// its configs (ApplyDocTypeAsync) and a new number for that type.
        /// </summary>
        private async Task SelectDocTypeAsync()
        {
            var types = await _service.GetDocumentTypesAsync();
            if (types.Count == 0)
            {
                CustomMessageBox.Show("هیچ نوع سند کمکی تعریف نشده است.", "نوع سند", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var selected = await SelectorService.ShowSelectorAsync<AccDocTypes>(types, "نوع سند", t => t.Name, t => t.Code);
            if (selected == null)
                return;

            _accDocTypeId = selected.Id;
            txtAccDocType.Text = selected.Name;
            await ApplyDocTypeAsync(_accDocTypeId);
            await GenerateDocNoAsync();
        }
    }
}
