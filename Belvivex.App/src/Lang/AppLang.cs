/*
 * Supplies the program's Persian interface texts as static read-only properties, each returning a
 * fixed literal, with the stocktaking messages gathered in a nested class. Properties, unlike
 * const fields, are read at run time, so code in other assemblies sees an edited text without
 * being recompiled. Several texts are fragments, such as prefixes, a separator or a sentence cut
 * short, that the caller completes.
 */
namespace Belvivex.App.Lang
{
    /// <summary>
    /// متن‌های رابط کاربری (پیام‌ها و برچسب‌ها) که برنامه با نام می‌خواند.
    /// </summary>
    public static class AppLang
    {
        public static string Error => "خطا";
        public static string Amount => "مبلغ";
        public static string AmountToSettle => "مبلغ تسویه";
        public static string Check => "چک";
        public static string DocType => "نوع سند";
        public static string DocNumber => "شماره سند";
        public static string DocsDate => "تاریخ سند";
        public static string NoDoc => "بدون شماره";
        public static string Status => "وضعیت";
        public static string To => "تا";
        public static string Time2 => "می‌باشد";
        public static string Toman => "تومان";
        public static string SettlementDocument => "سند تسویه";
        public static string WantToContinue => "آیا مایل به ادامه هستید؟";
        public static string TheStateHasChanged => "وضعیت چک تغییر کرده است.";
        public static string ThereIsNoReportData => "داده‌ای برای گزارش وجود ندارد.";
        public static string PrintForm => "چاپ";
        /// <summary>
        /// Actions_Load_Failed ends in ": " so an exception message follows it. Actions_Separator
        /// is the " - " placed between two joined parts.
        /// </summary>
        public static string Actions_Load_Failed => "خطا در بارگذاری اطلاعات: ";
        public static string Actions_Separator => " - ";
        public static string All_AccountSelectionTitle => "انتخاب حساب";
        public static string CheckNotFound => "چک مورد نظر یافت نشد.";
        public static string CheckDoesNotExists => "چک مورد نظر وجود ندارد.";
        public static string CheckUsedInSettlements => "این چک در تسویه فاکتور استفاده شده است.";
        public static string CheckNotInCorrectStateToEdit => "وضعیت چک اجازه ویرایش نمی‌دهد.";
        public static string CheckNotInCorrectStateToDelete => "وضعیت چک اجازه حذف نمی‌دهد.";
        /// <summary>
        /// These messages only state the limits: amount above zero, serial at least three
        /// characters, and a Sayyadi id of 16 digits. If a limit changes, its text here must change
        /// with it.
        /// </summary>
        public static string CheckAmountShouldBeMoreThanZero => "مبلغ چک باید بیشتر از صفر باشد.";
        public static string CheckSerialNumberCanNotBeEmpty => "شماره سریال چک نمی‌تواند خالی باشد.";
        public static string CheckSerialNumberLessThanThreeCharacters => "شماره سریال چک نباید کمتر از سه کاراکتر باشد.";
        /// <summary>
        /// A duplicate is a serial number already recorded together with the same bank, not the
        /// serial alone.
        /// </summary>
        public static string CheckSerialNumberExists => "چکی با این شماره سریال و بانک قبلا ثبت شده است.";
        public static string CheckDateIsNotValid => "تاریخ چک معتبر نیست.";
        public static string CheckDueDateIsNotValid => "تاریخ سررسید چک معتبر نیست.";
        public static string CheckFloatAccountShouldBeSelected => "طرف حساب چک باید انتخاب شود.";
        public static string CheckBankNameShouldNotBeEmpty => "نام بانک نباید خالی باشد.";
        public static string CheckAccountNumberShouldNotBeEmpty => "شماره حساب نباید خالی باشد.";
        public static string PlsSelectCheckType => "لطفا نوع چک را انتخاب کنید.";
        public static string PlsSelectCheckFormat => "لطفا قالب چک را انتخاب کنید.";
        public static string SayyadiIdLengthMustBe16 => "شناسه صیادی باید ۱۶ رقم باشد.";
        /// <summary>
        /// The text stops at "from" with no trailing space, so the caller must append the allowed
        /// range, with its own spacing.
        /// </summary>
        public static string OutOfFiscalYear => "تاریخ سند خارج از سال مالی است. بازه مجاز از";
        public static string IdForUpdateNotSent => "شناسه رکورد برای ویرایش ارسال نشده است.";
        public static string ErrorInSave => "خطا در ذخیره: ";
        public static string ErrorInDeletingCheck => "خطا در حذف چک: ";
        public static string ErrorInRegisteringAccountingDocument => "خطا در ثبت سند حسابداری: ";
        public static string ErrorInDeletingAccountingDocument => "خطا در حذف سند حسابداری: ";
        public static string ErrorInCancelingLastOperation => "خطا در لغو آخرین عملیات: ";
        /// <summary>
        /// NoOperationToCancel covers an empty undo, while ErrorInCancelingLastOperation is a
        /// prefix for a failed one.
        /// </summary>
        public static string NoOperationToCancel => "عملیاتی برای لغو وجود ندارد.";

        /// <summary>
        /// متن‌های انبارگردانی
        /// </summary>
        public static class List
        {
            /// <summary>
            /// Empty covers a count with no rows, and NoDifferences a count that matches stock.
            /// </summary>
            public static string StocktakingEmpty => "انبارگردانی هیچ ردیفی ندارد.";
            public static string StocktakingNoDifferences => "مغایرتی بین شمارش و موجودی وجود ندارد.";
            /// <summary>
            /// Both document descriptions end with "dated" and a space, so the stocktaking date is
            /// appended.
            /// </summary>
            public static string StocktakingInputDocDescription => "سند افزایش موجودی انبارگردانی مورخ ";
            public static string StocktakingOutputDocDescription => "سند کاهش موجودی انبارگردانی مورخ ";
            public static string StocktakingError => "خطا در ثبت اسناد انبارگردانی: ";
        }
    }
}
