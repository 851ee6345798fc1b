namespace Belvivex.App.Forms.Prs
{
    /// <summary>Permission keys checked by the person category list.</summary>
    internal static class PermissionStrings
    {
        public const string Sys_Create = "PersonCategoryAdd";
        public const string Sys_Delete = "PersonCategoryDelete";
        public const string Sys_View = "PersonCategoryView";
        public const string Sys_Modify = "PersonCategoryEdit";
        public const string Excel_Person = "PersonCategoryExcel";
    }

    /// <summary>Report titles of the person category list exports.</summary>
    internal static class ReportDesigningStrings
    {
        public const string CategoriesList = "گزارش گروه‌بندی اشخاص";
    }
}
