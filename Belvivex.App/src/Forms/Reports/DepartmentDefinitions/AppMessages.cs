/*
 * Groups the department turnover form's dialog captions (Error, Information, Notice), progress
 * texts (LoadingData, Searching, PrepareData, CalculatingRemain) and failure or selection
 * messages; every value is computed on read and none is stored.
 */
namespace Belvivex.App.Forms.Reports.DepartmentDefinitions;

/// <summary>
/// Message table of FrmDepartmentTurnover.cs; each entry returns its own name.
/// </summary>
internal static class AppMessages
{
    public static string Account => nameof(Account);
    public static string AccountTurnover => nameof(AccountTurnover);
    public static string CalculatingRemain => nameof(CalculatingRemain);
    /// <summary>
    /// DepartmentAlreadySelected and SelectDepartment are different keys, so the
    /// duplicate-selection case has its own text.
    /// </summary>
    public static string DepartmentAlreadySelected => nameof(DepartmentAlreadySelected);
    public static string DepartmentLoadError => nameof(DepartmentLoadError);
    public static string Error => nameof(Error);
    public static string ExcelError => nameof(ExcelError);
    public static string FinalRemain => nameof(FinalRemain);
    public static string FormLoadError => nameof(FormLoadError);
    public static string Information => nameof(Information);
    public static string LoadingData => nameof(LoadingData);
    public static string NoDataToExport => nameof(NoDataToExport);
    public static string NoRecord => nameof(NoRecord);
    public static string Notice => nameof(Notice);
    public static string PDFError => nameof(PDFError);
    /// <summary>
    /// Returns "PreapreView" exactly as spelled; PrepareData uses the usual spelling, so the two
    /// keys differ in more than their last word.
    /// </summary>
    public static string PreapreView => nameof(PreapreView);
    public static string PrepareData => nameof(PrepareData);
    public static string RecordNotFound => nameof(RecordNotFound);
    public static string Rows => nameof(Rows);
    public static string SearchError => nameof(SearchError);
    public static string Searching => nameof(Searching);
    public static string SelectAccount => nameof(SelectAccount);
    public static string SelectAccountFailed => nameof(SelectAccountFailed);
    public static string SelectAccountTitle => nameof(SelectAccountTitle);
    public static string SelectDepartment => nameof(SelectDepartment);
}
