namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturitySelector.cs; each entry returns its own name.
/// </summary>
internal static class CommonFormTitles
{
    public const string Error = nameof(Error);
    public const string Confirmation = nameof(Confirmation);
    public const string Warning = nameof(Warning);
    public const string Report = nameof(Report);
}
