/*
 * Holds Persian texts for the person form as constants. Most member names are the texts themselves
 * written as identifiers. Callers use the names, so renaming a member means updating every use. A
 * name does not always match its value word for word, so what is shown is the value, not the
 * identifier.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Texts of the person management pieces of FrmPerson; each member is named by its own text.
    /// </summary>
    internal static class Texts
    {
        /// <summary>
        /// The float account type and taxpayer kind pickers use this text as their selector title.
        /// </summary>
        public const string PleaseSelectOneItem = "لطفاً یک مورد را انتخاب کنید.";
        public const string آیا_از_حذف_این_شخص_مطمئن_تقوی_میدارید = "آیا از حذف این شخص مطمئن میدارید";
        public const string استان_تهران = "استان تهران";
        public const string اشخاص = "اشخاص";
        public const string اشخاص_متفرقه_ساکن_داخل = "اشخاص متفرقه ساکن داخل";
        public const string اطلاعات_شخص_با_موفقیت_ویرایش_تقوی_شد = "اطلاعات شخص با موفقیت ویرایش شد";
        public const string اطلاعات_شخص_بارگذاری_تقوی_شد = "اطلاعات شخص بارگذاری شد";
        public const string ایران = "ایران";
        public const string تاریخ_ثبت = "تاریخ ثبت";
        public const string تصاویر = "تصاویر";
        public const string تعیین_نشده = "تعیین نشده";
        /// <summary>
        /// These two texts are the delete caption and the label for when a row was deleted.
        /// </summary>
        public const string حذف = "حذف";
        public const string حذف_شده_در = "حذف شده در";
        public const string حقیقی = "حقیقی";
        public const string خطا = "خطا";
        public const string خطا_در_بارگیری_تصویر = "خطا در بارگیری تصویر";
        public const string سوال = "سوال";
        public const string شخص_با_موفقیت_حذف_تقوی_شد = "شخص با موفقیت حذف شد";
        public const string شخص_یافت_تقوی_نشد = "شخص یافت نشد";
        public const string شخصی_با_این_شناسه_یافت_تقوی_نشد = "شخصی با این شناسه یافت نشد";
        public const string شناسه = "شناسه";
        public const string شهر_تهران = "شهر تهران";
        public const string عملیات = "عملیات";
        public const string لیست_اشخاص_به_روز_شد = "لیست اشخاص به روز شد";
        public const string محل_سکونت = "محل سکونت";
        public const string موفقیت = "موفقیت";
        public const string نام_و_نام_خانوادگی = "نام و نام خانوادگی";
        public const string نوع = "نوع";
        public const string هشدار = "هشدار";
        public const string ویرایش = "ویرایش";
        public const string چاپ = "چاپ";
        public const string کالا_جدید = "کالا جدید";
        public const string کد_ملی = "کد ملی";
        public const string کد_ملی_شناسه = "کد ملی شناسه";
    }
}
