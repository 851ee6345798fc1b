namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmCashDeskList; each entry returns its own name.
/// </summary>
internal static class TypeNames
{
    public static string Bool => nameof(Bool);
    public static string DateTime => nameof(DateTime);
    public static string Int => nameof(Int);
    public static string Long => nameof(Long);
    public static string String => nameof(String);
}
