/*
 * Supplies the Persian messages of the payable-check service through read-only properties, each
 * returning the same literal on every call. Many are fragments that are concatenated into longer
 * messages, such as an error text followed by exception details. Three are composite format
 * strings with a {0} placeholder.
 */
namespace Belvivex.App.Services.chk
{
    /// <summary>
    /// متن‌های پیام سرویس چک‌های پرداختی
    /// </summary>
    internal static class ResourceText
    {
        public static string Error => "خطا";
        public static string Warning => "هشدار";
        public static string OperationFailed => "عملیات انجام نشد";
        public static string DatabaseError => "خطای پایگاه داده";
        public static string DefaultPayStatusRegistration => "ثبت چک پرداختی";
        public static string DeleteAccDocFailedCannotModify => "حذف سند حسابداری چک انجام نشد و امکان ویرایش وجود ندارد: ";
        public static string CreateAccDocFailed => "ایجاد سند حسابداری انجام نشد: ";
        public static string DeleteAccDocFailed => "حذف سند حسابداری انجام نشد: ";
        /// <summary>
        /// This fragment and the next three start with a newline, so each detail added to an error
        /// message begins on its own line, for example an SQL error number after the main text.
        /// </summary>
        public static string InnerException => "\nخطای داخلی: ";
        public static string SqlErrorNumber => "\nشماره خطای SQL: ";
        public static string SqlErrorState => "\nوضعیت خطای SQL: ";
        public static string Type => "\nنوع: ";
        /// <summary>
        /// Starts with a Persian comma instead of a newline, so the state it introduces continues
        /// on the same line.
        /// </summary>
        public static string State => "، وضعیت: ";
        public static string CheckPaySaveError => "خطا در ذخیره چک پرداختی: ";
        public static string FiscalYearNotSpecifiedCheckPay => "سال مالی چک پرداختی مشخص نشده است.";
        public static string CompanyNotSpecifiedCheckPay => "شرکت چک پرداختی مشخص نشده است.";
        public static string BranchNotSpecifiedCheckPay => "شعبه چک پرداختی مشخص نشده است.";
        public static string BankCounterpartyNotSpecifiedCheckPay => "طرف حساب یا حساب بانکی چک پرداختی مشخص نشده است.";
        public static string CheckPayLockedAfterIssue => "چک پرداختی پس از تغییر وضعیت قابل ویرایش نیست.";
        public static string DateOutsideActiveFiscalYear => "تاریخ سند خارج از سال مالی فعال است.";
        /// <summary>
        /// Ends with a colon and a space so the range text can follow directly.
        /// </summary>
        public static string AllowedDateRange => "بازه مجاز: ";
        public static string Until => "تا";
        public static string InvalidDateOutsideFiscalYear => "تاریخ نامعتبر";
        public static string CheckPayNotFoundForDelete => "چک پرداختی برای حذف یافت نشد.";
        public static string CheckPayStatusChangedUpdateList => "وضعیت چک تغییر کرده است؛ لطفا فهرست را به‌روز کنید.";
        public static string DeleteCheckPayFailed => "حذف چک پرداختی انجام نشد: ";
        public static string UnexpectedDeleteError => "خطای پیش‌بینی نشده در حذف: ";
        /// <summary>
        /// A composite format string: with 42 as the argument, {0} becomes 42.
        /// CheckPayEncashedSerialFormat and CheckPayReturnedSerialFormat use the same single
        /// placeholder, which there is filled with a check number.
        /// </summary>
        public static string CheckPayNotFoundForValidation => "چک پرداختی با شناسه {0} یافت نشد.";
        public static string CheckSerialLabel => "سریال چک: ";
        public static string NotProvided => "ثبت نشده";
        public static string HasAmountLabel => "به مبلغ ";
        public static string CurrentStatusIs => "وضعیت فعلی: ";
        public static string OperationNotPermitted => "انجام این عملیات مجاز نیست.";
        public static string CheckPayOperationRestricted => "محدودیت عملیات چک";
        public static string CheckPayNoRegistrationStatus => "چک پرداختی وضعیت صدور ندارد.";
        public static string CheckPayAlreadyEncashed => "چک پرداختی قبلا پاس شده است.";
        public static string CheckPayAlreadyReturned => "چک پرداختی قبلا برگشت خورده است.";
        public static string CheckPayCannotReturnEncashed => "چک پاس شده قابل برگشت نیست.";
        public static string CheckPayEncashedSerialFormat => "پاس شدن چک به شماره {0}";
        public static string CheckPayReturnedSerialFormat => "برگشت چک به شماره {0}";
        public static string CannotCancelRegistration => "صدور چک قابل لغو نیست؛ برای حذف، چک را حذف کنید.";
    }
}
