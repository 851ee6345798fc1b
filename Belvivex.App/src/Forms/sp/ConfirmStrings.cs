namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class ConfirmStrings
{
    public const string DoYouWantToCreateNewInvoice = nameof(DoYouWantToCreateNewInvoice);
    public const string DoYouWantToEditInvoice = nameof(DoYouWantToEditInvoice);
}
