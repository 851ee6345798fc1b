namespace Belvivex.Core.Constants;

/// <summary>
/// Fixed texts and formats the app reads as AppConsts.X (or through `using static AppConsts`).
/// Partial: each part adds its own entries in its own piece.
/// </summary>
public static partial class AppConsts
{
    /// <summary>فیلتر پنجره ذخیره فایل اکسل</summary>
    public const string ExcelFilter = "Excel Files (*.xlsx)|*.xlsx";

    /// <summary>
    /// پیام‌های ثبت سند حسابداری عملیات چک (برگشت چک دریافتی)
    /// </summary>
    public static class AccountingMessages
    {
        public const string CheckReceiptNotFound = "چک دریافتی یافت نشد.";
        public const string CheckRecIdMissing = "شناسه چک مشخص نیست.";
        public const string DocumentDateEmpty = "تاریخ سند وارد نشده است.";
        public const string DocumentDateInvalid = "تاریخ سند معتبر نیست.";
        public const string DocumentDateMustBeWithinFiscalYearPeriod = "تاریخ سند باید در بازه سال مالی باشد: از ";
        public const string To = " تا ";
        public const string End = ".";
        public const string BouncedChequeConfirmationMessage = "برگشت چک به مبلغ ";
        public const string Of = " از ";
        public const string With = " به شماره ";
        public const string Delete = " ثبت شود؟";
        public const string Caution = "هشدار";
        public const string OperationCanceledByUser = "عملیات توسط کاربر لغو شد.";
        public const string InvalidStatusForBouncing = "وضعیت چک اجازه ثبت برگشت نمی‌دهد.";
        public const string ErrorCreatingEntryDocument = "خطا در صدور سند حسابداری: ";
        public const string ConfirmEntry = "ثبت سند";
        public const string SaveErrorPrefix = "خطا در ثبت برگشت چک:\n";
        public const string InnerException = "\n--- جزئیات خطا ---\n";
        public const string EndInnerInner = "\n--- دلیل اصلی ---\n";
        public const string StackTrace = "\n--- Stack Trace ---\n";
    }

    public static class AppMessages
    {
        public const string Error = "خطا";
    }

    public static class FormatConsts
    {
        /// <summary>عدد با جداکننده سه‌رقمی</summary>
        public const string ThreeDigit = "N0";
    }
}
