namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturityCalculator.Loading.cs; each entry returns its own name.
/// </summary>
internal static class Labels
{
    public const string DecimalFormat = "N0";
    public const string CurrentDebit = nameof(CurrentDebit);
    public const string DecimalFormatWithComma = "#,0.##";
    public const string Comma = nameof(Comma);
    public const string FinancialDoc = nameof(FinancialDoc);
    public const string Asset = nameof(Asset);
    public const string FinancialStatus = nameof(FinancialStatus);
}
