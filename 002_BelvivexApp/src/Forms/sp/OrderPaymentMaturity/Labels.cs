namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturityCalculator.5.cs; each entry returns its own name.
/// </summary>
internal static class Labels
{
    public static string DecimalFormat => nameof(DecimalFormat);
    public static string CurrentDebit => nameof(CurrentDebit);
    public static string DecimalFormatWithComma => nameof(DecimalFormatWithComma);
    public static string Comma => nameof(Comma);
    public static string FinancialDoc => nameof(FinancialDoc);
    public static string Asset => nameof(Asset);
    public static string FinancialStatus => nameof(FinancialStatus);
}
