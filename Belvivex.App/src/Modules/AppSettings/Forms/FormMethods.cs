namespace Belvivex.App.Modules.AppSettings.Forms
{
    /// <summary>Caption texts for the message boxes of the admin tools.</summary>
    internal static class FormMethods
    {
        /// <summary>
        /// The caption of the main window; with <paramref name="ids"/> the active form's name is added
        /// in brackets.
        /// </summary>
        public static string GetFormText(bool ids = true)
        {
            var text = FrmMain.Current?.Text;
            if (string.IsNullOrEmpty(text)) text = Application.ProductName;
            var active = Form.ActiveForm;
            return ids && active != null ? $"{text} [{active.Name}]" : text;
        }
    }
}
