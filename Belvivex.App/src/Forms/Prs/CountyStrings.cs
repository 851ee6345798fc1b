/*
 * Holds constant Persian texts for the county dialog and a permission key for the place dialogs.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>Texts of the county dialog (FrmCounty).</summary>
    internal static class lang
    {
        public const string AddNewCounty = "ثبت شهرستان جدید";
        /// <summary>
        /// The view and edit titles end in a space so that a county name can follow them.
        /// </summary>
        public const string ViewCounty = "نمایش شهرستان ";
        public const string EditCounty = "ویرایش شهرستان ";
        public const string FormLoading = "در حال بارگذاری اطلاعات ...";
        public const string NoNameAvailable = "نامشخص";
        public const string Error = "خطا";
        public const string ErrorDialogNameIsRequired = "نام شهرستان را وارد کنید.";
        /// <summary>
        /// The 50 and the 200 in these two messages are only text; nothing in this file enforces
        /// them.
        /// </summary>
        public const string ErrorDialogNameIsTooLong = "نام شهرستان حداکثر 50 کاراکتر است.";
        public const string ErrorDialogDecriptionIsTooLong = "توضیحات نباید بیش از 200 کاراکتر باشد.";
        public const string SelectProvince = "انتخاب استان";
    }

    /// <summary>Permission keys of the place dialogs; each key is its own name.</summary>
    internal static class Permissions
    {
        internal static class ProvincePermission
        {
            public const string Save = "ProvincePermission.Save";
        }
    }
}
