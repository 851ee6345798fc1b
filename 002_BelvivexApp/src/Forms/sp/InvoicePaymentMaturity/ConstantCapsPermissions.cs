namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity;

/// <summary>
/// Text table of FrmInvoiceMaturityCalculator.cs; each entry returns its own name.
/// </summary>
internal static class ConstantCapsPermissions
{
    public static string SubmitMaturityView => nameof(SubmitMaturityView);
    public static string SubmitMaturityEdit => nameof(SubmitMaturityEdit);
    public static string SubmitMaturityAdd => nameof(SubmitMaturityAdd);
}
