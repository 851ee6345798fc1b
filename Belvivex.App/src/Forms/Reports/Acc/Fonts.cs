namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Font names of FrmFloatAccountTurnover; each entry returns its own name.
/// </summary>
internal static class Fonts
{
    public static string IranSans => "Tahoma";
    public static string IranYekan => "Tahoma";
}
