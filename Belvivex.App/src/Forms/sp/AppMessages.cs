/*
 * Gives the sale-invoice printing and settlement-allocation forms one shared set of text keys.
 * Every constant is built with nameof, so its value is exactly its own identifier, and renaming a
 * constant changes its value too. Callers therefore get a stable key string rather than display
 * text, and any lookup that turns a key into a visible text must use the same identifier.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.PrintAndSave.cs, FrmSettlementAllocationManager.cs; each entry returns its own name.
/// </summary>
internal static class AppMessages
{
    /// <summary>
    /// Being const, each value is copied into the calling code at compile time, so callers must be
    /// rebuilt after a change here.
    /// </summary>
    public const string AppTitle = nameof(AppTitle);
    public const string NotifAccountCartexLedgeCloseFormMsg = nameof(NotifAccountCartexLedgeCloseFormMsg);
    public const string InfoSaveSuccess = nameof(InfoSaveSuccess);
    public const string ErrTitle = nameof(ErrTitle);
    public const string NotifInvoiceViewError = nameof(NotifInvoiceViewError);
    public const string ReportPreviewCaption = nameof(ReportPreviewCaption);
    public const string LoadingDialogData = nameof(LoadingDialogData);
    public const string InvoicesMenuFirstItem = nameof(InvoicesMenuFirstItem);
    public const string InvoicesMenuSecondItem = nameof(InvoicesMenuSecondItem);
    public const string MenuCommonItem = nameof(MenuCommonItem);
    public const string DocumentsMenuFirstItem = nameof(DocumentsMenuFirstItem);
    public const string DocumentsMenuSecondItem = nameof(DocumentsMenuSecondItem);
    public const string AllSettlementStatuses = nameof(AllSettlementStatuses);
    public const string InvoiceLoadingError = nameof(InvoiceLoadingError);
    public const string InvoiceWithSpecifiedNumber = nameof(InvoiceWithSpecifiedNumber);
    /// <summary>
    /// Spellings stay as they stand, because the value equals the identifier and a lookup keyed on
    /// it depends on the exact letters.
    /// </summary>
    public const string InopenCredit = nameof(InopenCredit);
    public const string FilterRemoved = nameof(FilterRemoved);
    public const string InvoicesEqualTo = nameof(InvoicesEqualTo);
    public const string PleaseSelectInvoice = nameof(PleaseSelectInvoice);
    public const string InvoiceDetailNotFount = nameof(InvoiceDetailNotFount);
    public const string IncorrectInvoice = nameof(IncorrectInvoice);
    /// <summary>
    /// The menu, filter and column keys follow the same rule: value equals name.
    /// </summary>
    public const string NumberSign = nameof(NumberSign);
    public const string TransactionDate = nameof(TransactionDate);
    public const string FullName = nameof(FullName);
    public const string Amount = nameof(Amount);
    public const string PaidAmount = nameof(PaidAmount);
    public const string RemainingAmount = nameof(RemainingAmount);
}
