/*
 * Holds the fixed Persian texts for two forms as compile-time constants, grouped into nested
 * static classes so callers reach them as Language.PersianStrings.X or ProjectResources.X.
 */
namespace Belvivex.App.Forms.sec
{
    /// <summary>Texts of the roles and permissions form (plain Persian texts; the original table was not part of the source).</summary>
    internal static class Language
    {
        /// <summary>
        /// Used by the roles and permissions form; members are referenced by name, so renaming one
        /// breaks its callers.
        /// </summary>
        internal static class PersianStrings
        {
            public const string All = "همه";
            public const string Confirm = "تایید";
            public const string DBSaveError = "خطا در ذخیره در پایگاه داده.";
            public const string Deleted = "حذف شد.";
            /// <summary>
            /// Texts ending in ": " are prefixes: callers append a detail such as an exception
            /// message after them.
            /// </summary>
            public const string Error = "خطا: ";
            public const string GeneralWarningTitle = "هشدار";
            public const string ModuleFilterLoadingFailed = "بارگذاری فهرست بخش ها انجام نشد: ";
            public const string PermissionFor = "دسترسی های نقش: ";
            /// <summary>
            /// Kept separate so a caller can append it after a composed question, such as
            /// RoleDeleteConfirm plus the role name.
            /// </summary>
            public const string QuestionMark = "؟";
            public const string Required = "الزامی است.";
            public const string RoleDeleteConfirm = "نقش حذف شود: ";
            public const string RoleName = "نام نقش";
            public const string RolePermissionLoadingFailed = "بارگذاری دسترسی های نقش انجام نشد: ";
            public const string RolesLoadFailed = "بارگذاری نقش ها انجام نشد: ";
            public const string SavePermissionsConfirm = "دسترسی های نقش ذخیره شود؟";
            public const string SavePermissionsResult = "دسترسی های نقش ذخیره شد.";
            public const string SaveRoleFailed = "ذخیره نقش انجام نشد: ";
            public const string SuccessMessageTitle = "موفقیت";
        }
    }

    /// <summary>Texts of the float-account permission form (plain Persian texts).</summary>
    internal static class ProjectResources
    {
        /// <summary>
        /// Shown where nothing has been chosen yet, instead of an empty label.
        /// </summary>
        public const string lbl_NoSelection = "انتخاب نشده";
        public const string msg_Confirmation = "تایید";
        public const string msg_Done = "انجام شد";
        public const string msg_Error = "خطا";
        public const string msg_Warning = "هشدار";
    }
}
