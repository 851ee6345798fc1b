/*
 * Holds constant Persian texts, bound property names and cell alignments for the person category
 * list. Error texts that end in a colon and a space are meant to have an exception message added
 * after them. The delete question comes in two halves that go on either side of a category name.
 * Header texts for the grid are kept apart from the property names the rows bind, because a header
 * may contain a space and a property name may not.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Texts of the person category list (FrmPersonCategoryList).
    /// </summary>
    internal static class ApplicationStrings
    {
        public const string FrmPersonCategoryList_Title = "گروه‌بندی اشخاص";
        public const string LoadingCategories = "در حال بارگذاری گروه‌ها ...";
        public const string FrmPersonCategoryList_FrmPersonCategoryList_Load = "خطا در بارگذاری گروه‌ها";
        public const string CategoryForm_FrmPersonCategoryList_Load_CriticalError = "خطای بارگذاری: ";
        public const string CategoryForm_LoadData_LoadError = "خطا در بارگیری گروه‌ها: ";
        public const string Form_Error_Title = "خطا";
        public const string NewGroup = "گروه جدید";
        public const string CategoryDepthExceeded = "تعداد سطوح گروه‌بندی از حد مجاز بیشتر است.";
        public const string CategoryHierarchyError = "گروه والد یافت نشد.";
        public const string CategoryForm_SaveError = "خطا در ذخیره اطلاعات: ";
        public const string CategoryForm_BtnAdd_Click = "خطا در افزودن گروه";
        public const string CategoryForm_BtnAdd_Click_AddError = "خطا در افزودن گروه: ";
        public const string CategoryForm_BtnDelete_Click = "خطا در حذف گروه";
        /// <summary>
        /// Opening half of the delete question, ending with the « mark; CategorySelectItem holds
        /// the closing » and the rest, so the text is built as ConfirmContent + category name +
        /// CategorySelectItem.
        /// </summary>
        public const string CategoryForm_BtnDelete_ConfirmContent = "آیا از حذف گروه «";
        public const string CategorySelectItem = "» اطمینان دارید؟";
        public const string Delete = "حذف";
        public const string CategoryForm_BtnDelete_NotFound = "گروه انتخاب شده یافت نشد.";
        public const string CategoryForm_BtnDelete_HasChildren = "این گروه زیرگروه دارد و قابل حذف نیست.";
        public const string CategoryForm_BtnDelete_UsedInProducts = "برای این گروه شخص ثبت شده است و قابل حذف نیست.";
        public const string CategoryForm_BtnDelete_DeleteSuccess = "گروه با موفقیت حذف شد.";
        public const string DeleteConfirmationTitle = "عملیات موفق";
        public const string CategoryForm_BtnDelete_DbError = "این گروه به دلیل ثبت اطلاعات در بخش‌های دیگر قابل حذف نیست.";
        public const string CategoryForm_BtnDelete_Error = "خطا در حذف گروه: ";
        public const string CategoryForm_BtnView_Click = "خطا در نمایش گروه";
        public const string Edit = "خطا در ویرایش گروه";
        public const string CategoryForm_BtnToPDF_Click_GeneratePDFError = "خطا در ایجاد فایل PDF: ";
        public const string ExportNoDataMessage = "داده‌ای برای خروجی وجود ندارد.";
        public const string ExportNoDataTitle = "هشدار";
        /// <summary>
        /// Starts with an underscore so it can follow a date-based prefix in the export file name;
        /// ExcelFileExtension goes after it.
        /// </summary>
        public const string CategoryExcelExport = "_گروه‌بندی_اشخاص";
        public const string ExcelFileExtension = ".xlsx";
        public const string CategoryForm_BtnToExcel_Click_ExportError = "خطا در ایجاد فایل اکسل: ";
        public const string CategoryForm_BtnRefresh_Click = "خطا در بازخوانی لیست";
        public const string CategoryForm_TxtLiveSearch_TextChanged = "خطا در جستجو";
        public const string CategoryForm_CancelSearch_Error = "خطا در لغو جستجو";
        public const string Row = "ردیف";
        public const string Group = "عنوان";
        /// <summary>
        /// This header text contains a space, while the matching bound property,
        /// DataNameStrings.PersonCategoryFull, uses an underscore in its place.
        /// </summary>
        public const string FullName = "نام کامل";
        public const string Description = "توضیحات";
        public const string IsActive = "فعال";
        public const string Level = "سطح";
        public const string Group_FaTitle = "زیرگروه‌ها";
        public const string ShowAllFileText = "نمایش";
    }

    /// <summary>
    /// Property names of the rows the person category list binds (its rows use Persian property
    /// names), and separators.
    /// </summary>
    internal static class DataNameStrings
    {
        public const string Row = "ردیف";
        public const string PersonCategory = "عنوان";
        public const string PersonCategoryFull = "نام_کامل";
        public const string Description = "توضیحات";
        public const string IsActive = "وضعیت";
        /// <summary>
        /// Id property of the bound rows; ApplicationStrings has no header text that matches it.
        /// </summary>
        public const string Id = "شناسه";
        public const string Level = "سطح";
        /// <summary>
        /// The only Latin-lettered name in this class apart from the two separator characters
        /// below.
        /// </summary>
        public const string ButtonChildCategory = "btnChildCategory";
        public const string Slash = "/";
        public const string MinusSign = "-";
    }

    /// <summary>Cell alignments of the person category list columns.</summary>
    internal static class FormatConstants
    {
        /// <summary>
        /// AlignmentCenter and AlignmentMiddleCenter hold the same value, so either name gives a
        /// middle-centre cell.
        /// </summary>
        public const DataGridViewContentAlignment AlignmentCenter = DataGridViewContentAlignment.MiddleCenter;
        public const DataGridViewContentAlignment AlignmentMiddleCenter = DataGridViewContentAlignment.MiddleCenter;
        public const DataGridViewContentAlignment AlignmentMiddleRight = DataGridViewContentAlignment.MiddleRight;
    }
}
