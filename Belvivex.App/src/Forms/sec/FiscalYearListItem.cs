namespace Belvivex.App.Forms.sec;

/// <summary>Wrapper para mostrar FiscalYear en un ComboBox.</summary>
public class FiscalYearListItem
{
    public long Id { get; set; }
    public bool IsDefault { get; set; }
    /// <summary>
    /// Starts empty rather than null until a caller sets it.
    /// </summary>
    public string DisplayName { get; set; } = "";
}
