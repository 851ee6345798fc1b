namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Permission keys of FrmFloatAccountTurnover; each entry returns its own name.
/// </summary>
internal static class PermissionKeysConstants
{
    public static string Report0021 => nameof(Report0021);
    public static string Report0022 => nameof(Report0022);
}
