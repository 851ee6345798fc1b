namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name.
/// </summary>
internal static class AppStrings
{
    public const string NewInvoice = nameof(NewInvoice);
    public const string EditInvoice = nameof(EditInvoice);
    public const string Loading = nameof(Loading);
    public const string Error = nameof(Error);
}
