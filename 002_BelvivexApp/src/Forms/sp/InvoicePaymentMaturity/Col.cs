namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity;

/// <summary>
/// Text table of FrmInvoiceMaturityCalculator.cs; each entry returns its own name.
/// </summary>
internal static class Col
{
    public static string Amount => nameof(Amount);
    public static string RowNumber => nameof(RowNumber);
    public static string PaymentType => nameof(PaymentType);
    public static string PaymentDate => nameof(PaymentDate);
    public static string DaysDiff => nameof(DaysDiff);
    public static string Weight => nameof(Weight);
}
