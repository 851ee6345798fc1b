namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.5.cs, FrmSettlementAllocationManager.cs; each entry returns its own name.
/// </summary>
internal static class AppMessages
{
    public static string AppTitle => nameof(AppTitle);
    public static string NotifAccountCartexLedgeCloseFormMsg => nameof(NotifAccountCartexLedgeCloseFormMsg);
    public static string InfoSaveSuccess => nameof(InfoSaveSuccess);
    public static string ErrTitle => nameof(ErrTitle);
    public static string NotifInvoiceViewError => nameof(NotifInvoiceViewError);
    public static string ReportPreviewCaption => nameof(ReportPreviewCaption);
    public static string LoadingDialogData => nameof(LoadingDialogData);
    public static string InvoicesMenuFirstItem => nameof(InvoicesMenuFirstItem);
    public static string InvoicesMenuSecondItem => nameof(InvoicesMenuSecondItem);
    public static string MenuCommonItem => nameof(MenuCommonItem);
    public static string DocumentsMenuFirstItem => nameof(DocumentsMenuFirstItem);
    public static string DocumentsMenuSecondItem => nameof(DocumentsMenuSecondItem);
    public static string AllSettlementStatuses => nameof(AllSettlementStatuses);
    public static string InvoiceLoadingError => nameof(InvoiceLoadingError);
    public static string InvoiceWithSpecifiedNumber => nameof(InvoiceWithSpecifiedNumber);
    public static string InopenCredit => nameof(InopenCredit);
    public static string FilterRemoved => nameof(FilterRemoved);
    public static string InvoicesEqualTo => nameof(InvoicesEqualTo);
    public static string PleaseSelectInvoice => nameof(PleaseSelectInvoice);
    public static string InvoiceDetailNotFount => nameof(InvoiceDetailNotFount);
    public static string IncorrectInvoice => nameof(IncorrectInvoice);
    public static string NumberSign => nameof(NumberSign);
    public static string TransactionDate => nameof(TransactionDate);
    public static string FullName => nameof(FullName);
    public static string Amount => nameof(Amount);
    public static string PaidAmount => nameof(PaidAmount);
    public static string RemainingAmount => nameof(RemainingAmount);
}
