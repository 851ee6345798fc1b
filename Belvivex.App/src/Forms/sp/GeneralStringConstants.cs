namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class GeneralStringConstants
{
    public const string PleaseWait = nameof(PleaseWait);
    public const string Error = nameof(Error);
    public const string Question = nameof(Question);
}
