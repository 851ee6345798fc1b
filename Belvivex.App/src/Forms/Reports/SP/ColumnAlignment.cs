namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Column alignment tokens of the last-sale-per-customer report (compared, not shown).
/// </summary>
internal static class ColumnAlignment
{
    public static string ColAlignCenter() => nameof(ColAlignCenter);
    public static string ColAlignLeft() => nameof(ColAlignLeft);
}
