namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDesk; each entry returns its own name.
/// </summary>
internal static class CommonStrings
{
    public static string CustomDateTimeShow => nameof(CustomDateTimeShow);
    public static string SelectFloatAccountType => nameof(SelectFloatAccountType);
    public static string UFDelete => nameof(UFDelete);
}
