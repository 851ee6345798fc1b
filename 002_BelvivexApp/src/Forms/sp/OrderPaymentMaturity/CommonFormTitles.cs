namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturitySelector.cs; each entry returns its own name.
/// </summary>
internal static class CommonFormTitles
{
    public static string Error => nameof(Error);
    public static string Confirmation => nameof(Confirmation);
    public static string Warning => nameof(Warning);
    public static string Report => nameof(Report);
}
