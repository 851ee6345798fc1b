/*
 * Covers the statement's column captions, the total rows, the document fields, the default unit
 * name and a price format help text; renaming a property changes the key it yields.
 */
namespace Belvivex.App.Forms.Reports.DepartmentDefinitions;

/// <summary>
/// Label table of FrmDepartmentTurnover.cs; each entry returns its own name.
/// </summary>
internal static class AppLabels
{
    public static string Creditor => nameof(Creditor);
    public static string Debtor => nameof(Debtor);
    public static string Description => nameof(Description);
    public static string DocDate => nameof(DocDate);
    public static string DocumentNo => nameof(DocumentNo);
    public static string DocumentNumber => nameof(DocumentNumber);
    public static string DocumentType => nameof(DocumentType);
    /// <summary>
    /// Unlike ProjectTitles.XLSX, this yields the key text "ExcelFileExt", not an extension.
    /// </summary>
    public static string ExcelFileExt => nameof(ExcelFileExt);
    public static string HelpFormatPrice => nameof(HelpFormatPrice);
    public static string Remain => nameof(Remain);
    public static string RemainType => nameof(RemainType);
    public static string StatementFor => nameof(StatementFor);
    public static string TotalCredit => nameof(TotalCredit);
    public static string TotalDebit => nameof(TotalDebit);
    public static string UnitDefaultName => nameof(UnitDefaultName);
}
