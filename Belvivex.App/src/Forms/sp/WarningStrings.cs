namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.cs; each entry returns its own name.
/// </summary>
internal static class WarningStrings
{
    public const string Discount_Percent = nameof(Discount_Percent);
}
