namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.8.cs; each entry returns its own name.
/// </summary>
internal static class RS
{
    internal static class Persian
    {
        public static string FrmPurchaseReturnInvoice_SelectedRow_MouseWheel => nameof(FrmPurchaseReturnInvoice_SelectedRow_MouseWheel);
        public static string FrmPurchaseReturnInvoice_DoShowPersonWorkSheetDialogAsync_NotFoundPerson => nameof(FrmPurchaseReturnInvoice_DoShowPersonWorkSheetDialogAsync_NotFoundPerson);
        public static string FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click => nameof(FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click);
        public static string FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click_Error => nameof(FrmPurchaseReturnInvoice_personWorkSheetToolStripMenuItem_Click_Error);
        public static string FrmPurchaseReturnInvoice_quickPrintToolStripMenuItem_Click_NoReport => nameof(FrmPurchaseReturnInvoice_quickPrintToolStripMenuItem_Click_NoReport);
        public static string FrmPrintSelector_QuickPrint => nameof(FrmPrintSelector_QuickPrint);
        public static string FrmPurchaseReturnInvoice_printPreviewToolStripMenuItem_Click => nameof(FrmPurchaseReturnInvoice_printPreviewToolStripMenuItem_Click);
        public static string FrmPurchaseReturnInvoice_BtnSave_Click_QuestionSave => nameof(FrmPurchaseReturnInvoice_BtnSave_Click_QuestionSave);
        public static string QuestionTitle => nameof(QuestionTitle);
        public static string SaveSuccess => nameof(SaveSuccess);
        public static string ErrorSave_Access => nameof(ErrorSave_Access);
    }
}
