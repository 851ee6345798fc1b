namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class GeneralStringConstants
{
    public static string PleaseWait => nameof(PleaseWait);
    public static string Error => nameof(Error);
    public static string Question => nameof(Question);
}
