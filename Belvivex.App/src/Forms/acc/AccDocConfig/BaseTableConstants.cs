namespace Belvivex.App.Forms.acc.AccDocConfig;

/// <summary>
/// Constants of FrmAccDocConfig; each entry returns its own name.
/// </summary>
internal static class BaseTableConstants
{
    /// <summary>Text of an unset value.</summary>
    public static string NullValue => "";
}
