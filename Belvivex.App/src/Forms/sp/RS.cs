/*
 * Nests its constants in the inner class Persian, so callers write RS.Persian.X, and each value is
 * the bare identifier.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.PrintAndSave.cs; each entry returns its own name.
/// </summary>
internal static class RS
{
    /// <summary>
    /// The nested class only groups the entries; its name is not part of any value, so
    /// RS.Persian.SaveSuccess yields "SaveSuccess".
    /// </summary>
    internal static class Persian
    {
        /// <summary>
        /// The long names are made of underscore-joined segments, and the whole name, underscores
        /// included, becomes the value.
        /// </summary>
        public const string FrmPurchaseReturnInvoice_SelectedRow_MouseWheel = nameof(FrmPurchaseReturnInvoice_SelectedRow_MouseWheel);
        public const string FrmPurchaseReturnInvoice_DoShowPersonWorkSheetDialogAsync_NotFoundPerson = nameof(FrmPurchaseReturnInvoice_DoShowPersonWorkSheetDialogAsync_NotFoundPerson);
        public const string FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click = nameof(FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click);
        public const string FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click_Error = nameof(FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click_Error);
        public const string FrmPurchaseReturnInvoice_quickPrintToolStripMenuItem_Click_NoReport = nameof(FrmPurchaseReturnInvoice_quickPrintToolStripMenuItem_Click_NoReport);
        /// <summary>
        /// This entry begins with a different form name from its neighbors, yet its value is still
        /// only its own identifier.
        /// </summary>
        public const string FrmPrintSelector_QuickPrint = nameof(FrmPrintSelector_QuickPrint);
        public const string FrmPurchaseReturnInvoice_printPreviewToolStripMenuItem_Click = nameof(FrmPurchaseReturnInvoice_printPreviewToolStripMenuItem_Click);
        public const string FrmPurchaseReturnInvoice_BtnSave_Click_QuestionSave = nameof(FrmPurchaseReturnInvoice_BtnSave_Click_QuestionSave);
        public const string QuestionTitle = nameof(QuestionTitle);
        public const string SaveSuccess = nameof(SaveSuccess);
        public const string ErrorSave_Access = nameof(ErrorSave_Access);
    }
}
