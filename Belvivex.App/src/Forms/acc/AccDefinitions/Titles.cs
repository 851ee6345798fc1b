namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDeskList; each entry returns its own name.
/// </summary>
internal static class Titles
{
    public static string Description => nameof(Description);
    public static string RowNumber => nameof(RowNumber);
    public static string Status => nameof(Status);
}
