/*
 * Supplies text keys as static methods, each returning its own name through nameof, so Paste()
 * yields "Paste". Callers need parentheses, and renaming a method changes the text.
 */
namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplate; each entry returns its own name.
/// </summary>
internal static class Title
{
    public static string ChartOfAccount() => nameof(ChartOfAccount);
    public static string CopyRow() => nameof(CopyRow);
    public static string DepartmentAccount() => nameof(DepartmentAccount);
    public static string Description() => nameof(Description);
    public static string DocTemplateExcelFileName() => nameof(DocTemplateExcelFileName);
    public static string DocTemplatePdfTitle() => nameof(DocTemplatePdfTitle);
    public static string Error() => nameof(Error);
    /// <summary>
    /// Returns the key "ExcelFileExtension", not an extension itself, because the value is only the
    /// method's name.
    /// </summary>
    public static string ExcelFileExtension() => nameof(ExcelFileExtension);
    public static string FloatAccount() => nameof(FloatAccount);
    public static string Paste() => nameof(Paste);
    public static string ProjectAccount() => nameof(ProjectAccount);
    public static string SortIndex() => nameof(SortIndex);
}
