namespace Belvivex.App;

/// <summary>
/// Permission keys (checked through Session.PermissionService.Check) of the accounting forms; each key is its own name.
/// Partial: other parts add their keys in their own file.
/// </summary>
internal static partial class AppPermissions
{
    public const string ACC_DOCUMENTS_ADD = nameof(ACC_DOCUMENTS_ADD);
    public const string ACC_DOCUMENTS_DEF1 = nameof(ACC_DOCUMENTS_DEF1);
    public const string ACC_DOCUMENTS_DEF2 = nameof(ACC_DOCUMENTS_DEF2);
    public const string ACC_DOCUMENTS_DEF3 = nameof(ACC_DOCUMENTS_DEF3);
    public const string ACC_DOCUMENTS_DELETE = nameof(ACC_DOCUMENTS_DELETE);
    public const string ACC_DOCUMENTS_EDIT = nameof(ACC_DOCUMENTS_EDIT);
    public const string ACC_DOCUMENTS_EXPORT_EXCEL = nameof(ACC_DOCUMENTS_EXPORT_EXCEL);
    public const string ACC_DOCUMENTS_PRINT = nameof(ACC_DOCUMENTS_PRINT);
    public const string ACC_DOCUMENTS_VIEW_CHART = nameof(ACC_DOCUMENTS_VIEW_CHART);
    public const string ACC_DOC_TYPES_DELETE = nameof(ACC_DOC_TYPES_DELETE);
    public const string ACC_DOC_TYPES_EDIT = nameof(ACC_DOC_TYPES_EDIT);
    public const string ACC_DOC_TYPES_NEW = nameof(ACC_DOC_TYPES_NEW);
    public const string ACC_DOC_TYPES_VIEW = nameof(ACC_DOC_TYPES_VIEW);
    public const string ACC_Export_to_Excel = nameof(ACC_Export_to_Excel);

    /// <summary>Permission keys of the definition forms (FrmProjectAccount).</summary>
    internal static class Permissions
    {
        public const string Edit = "Permissions.Edit";
    }
}
