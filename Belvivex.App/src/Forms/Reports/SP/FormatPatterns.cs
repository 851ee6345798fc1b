namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Cell formats of the sales reports.
/// </summary>
internal static class FormatPatterns
{
    /// <summary>Numbers with thousands separators and no decimals.</summary>
    public const string Number = "N0";
    /// <summary>Dates as year/month/day.</summary>
    public const string ShortDate = "yyyy/MM/dd";
}
