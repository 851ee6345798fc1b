namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Column names of the document type list (FrmAccDocTypesList): each names the
/// AccDocTypeListViewModel property its column binds to.
/// </summary>
internal static class Fields
{
    public const string ROW_NUMBER = "RowNumber";
    public const string CODE = "Code";
    public const string NAME = "Name";
    public const string DESCRIPTION = "Description";
    public const string IS_SYSTEM = "IsSystem";
    public const string IS_ACCHELPER = "IsAccHelper";
    public const string IS_ACTIVE = "IsActive";
    public const string UNIQUE_ID = "UniqueId";
    public const string ID = "Id";
    public const string CENTERALIGN = nameof(CENTERALIGN);
    public const string LEFTALIGN = nameof(LEFTALIGN);
    public const string dftAlignment = nameof(dftAlignment);
}
