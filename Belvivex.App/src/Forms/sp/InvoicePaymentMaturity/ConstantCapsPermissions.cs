namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity;

/// <summary>
/// Text table of FrmInvoiceMaturityCalculator.cs; each entry returns its own name.
/// </summary>
internal static class ConstantCapsPermissions
{
    public const string SubmitMaturityView = nameof(SubmitMaturityView);
    public const string SubmitMaturityEdit = nameof(SubmitMaturityEdit);
    public const string SubmitMaturityAdd = nameof(SubmitMaturityAdd);
}
