namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Permission keys of the fiscal year form (FrmFiscalYear); each key is its own name.
/// </summary>
internal static class FiscalYearPermissions
{
    public const string Insert = "FiscalYears." + nameof(Insert);
    public const string Delete = "FiscalYears." + nameof(Delete);
    public const string Update = "FiscalYears." + nameof(Update);
    public const string Report = "FiscalYears." + nameof(Report);
}
