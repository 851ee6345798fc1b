namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Regular expressions of FrmCompany; each entry returns its own name.
/// </summary>
internal static class RegexpTemplates
{
    /// <summary>The trailing run of digits of a code (its serial part).</summary>
    public static string LastSeries => @"\d+$";
}
