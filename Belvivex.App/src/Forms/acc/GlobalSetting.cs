namespace Belvivex.App.Forms.acc;

/// <summary>
/// Text table of FrmCostHelper; each entry returns its own name.
/// </summary>
internal static class GlobalSetting
{
    public static string AppTileForSaveEditPreview() => nameof(AppTileForSaveEditPreview);
}
