namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity;

/// <summary>
/// Text table of FrmInvoiceMaturityCalculator.cs; each entry returns its own name.
/// </summary>
internal static class Col
{
    public const string Amount = nameof(Amount);
    public const string RowNumber = nameof(RowNumber);
    public const string PaymentType = nameof(PaymentType);
    public const string PaymentDate = nameof(PaymentDate);
    public const string DaysDiff = nameof(DaysDiff);
    public const string Weight = nameof(Weight);
}
