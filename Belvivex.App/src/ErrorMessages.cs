namespace Belvivex.App
{
    /// <summary>
    /// Error texts shown or logged by the program (plain Persian texts; the original table was not part of the source).
    /// </summary>
    public static class ErrorMessages
    {
        public const string UnexpectedError = "خطای پیش بینی نشده رخ داد.";
        public const string CriticalError = "خطای جدی رخ داد و برنامه بسته می شود.";
        public const string StartupFailed = "راه اندازی برنامه انجام نشد.";
        public const string RemoteAddressNotFound = "نشانی سرویس های راه دور تنظیم نشده است.";
        public const string ApplicationClosing = "Application closing";
        public const string ProviderDisposeError = "Error disposing the service provider";
        public const string FinalBlockError = "Error showing the startup error";
        public const string FormInvalidCheckPayId = "شناسه چک پرداختی نامعتبر است.";
        public const string FormPdfExportError = "خطا در ساخت فایل PDF: ";
        public const string FormExcelExportError = "خطا در ساخت فایل اکسل: ";
        public const string NoDataToExport = "داده ای برای خروجی نیست.";
        public const string PrintReportUnavailable = "گزارش چاپی در دسترس نیست.";
        public const string PrintVendorSettlementFailed = "چاپ تسویه تامین کننده انجام نشد.";
        public const string FloatAccountNotFound = "حساب تفصیلی یافت نشد.";
        public const string FloatAccountLoadError = "خطا در بارگذاری حساب تفصیلی: ";
        public const string InvoiceSaveFailed = "ذخیره فاکتور انجام نشد.";
    }

    /// <summary>
    /// User-Agent header values of the HTTP clients registered in Program.
    /// </summary>
    public static class UserAgentStrings
    {
        public const string RemoteServicesClient = "Belvivex-Desktop/RemoteServices";
        public const string RemoteLicenseClient = "Belvivex-Desktop/License";
        public const string RemoteBtnClient = "Belvivex-Desktop/Btn";
        public const string CalendarOccasionClient = "Belvivex-Desktop/CalendarOccasions";
    }

    /// <summary>
    /// Media types used in HTTP headers.
    /// </summary>
    public static class ContentTypes
    {
        public const string Json = "application/json";
    }
}
