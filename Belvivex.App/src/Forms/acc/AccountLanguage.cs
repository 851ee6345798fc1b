/*
 * Supplies text keys as static methods that each return their own name via nameof. All but the
 * last share the CostHelper_ prefix, which is part of the returned string.
 */
namespace Belvivex.App.Forms.acc;

/// <summary>
/// Text table of FrmCostHelper; each entry returns its own name.
/// </summary>
internal static class AccountLanguage
{
    public static string CostHelper_EditPayment() => nameof(CostHelper_EditPayment);
    public static string CostHelper_ErrorDeletingDocument() => nameof(CostHelper_ErrorDeletingDocument);
    public static string CostHelper_ErrorSelectingDepartment() => nameof(CostHelper_ErrorSelectingDepartment);
    public static string CostHelper_ErrorSelectingProject() => nameof(CostHelper_ErrorSelectingProject);
    public static string CostHelper_ExportingToExcelError() => nameof(CostHelper_ExportingToExcelError);
    public static string CostHelper_NewPayment() => nameof(CostHelper_NewPayment);
    public static string CostHelper_UnsavedChangesConfirm() => nameof(CostHelper_UnsavedChangesConfirm);
    public static string CostHelper_ViewPayment() => nameof(CostHelper_ViewPayment);
    /// <summary>
    /// Form_Confirmation carries a different prefix, so it yields "Form_Confirmation" and not a
    /// CostHelper_ key.
    /// </summary>
    public static string Form_Confirmation() => nameof(Form_Confirmation);
}
