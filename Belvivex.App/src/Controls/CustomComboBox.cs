namespace Belvivex.App.Controls
{
    /// <summary>
    /// Combo box of the program's forms: flat, right-to-left, drop-down list by default; the theme
    /// (ThemeManager) sets its colours.
    /// </summary>
    public class CustomComboBox : ComboBox
    {
        public CustomComboBox()
        {
            FlatStyle = FlatStyle.Flat;
            DropDownStyle = ComboBoxStyle.DropDownList;
            RightToLeft = RightToLeft.Yes;
        }
    }
}
