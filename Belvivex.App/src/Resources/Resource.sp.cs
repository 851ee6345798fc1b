/*
 * Holds the fixed Persian texts of the settlements maturity report as compile-time constants, so
 * each value is built into the code that reads it. Several entries are fragments that are meant to
 * be joined to other text rather than shown on their own.
 */
namespace Belvivex.App.Resources;

/// <summary>
/// Text table Resource: the texts of the settlements maturity report (FrmSettlementsMaturityReport).
/// </summary>
internal static partial class Resource
{
    public const string AverageMaturityDays = "میانگین روزهای سررسید";
    public const string Confirm = "تایید";
    public const string DataGridSetup = "در حال آماده‌سازی جدول...";
    /// <summary>
    /// Starts with a space so it can follow a number directly: 30 followed by Day gives "30 روز".
    /// </summary>
    public const string Day = " روز";
    public const string DayPeriod = "روزانه";
    public const string DocDate = "تاریخ سند";
    public const string EndDate = "تاریخ سررسید";
    public const string Error = "خطا";
    public const string ErrorInInitializingForm = "خطا در آماده‌سازی فرم";
    /// <summary>
    /// Ends with a colon and a space so the error detail can be appended after it;
    /// ErrorLoadingReport and the two export texts below follow the same pattern.
    /// </summary>
    public const string ErrorLoadingForm = "خطا در بارگذاری فرم: ";
    public const string ErrorLoadingReport = "خطا در بارگذاری گزارش: ";
    public const string ErrorOnExportToExcel = "خطا در خروجی اکسل: ";
    public const string ErrorOnExportToPDF = "خطا در خروجی PDF: ";
    public const string Filter = "در حال اعمال فیلتر...";
    public const string InvalidRecordNumber = "شماره رکورد نامعتبر است";
    public const string Load = "بارگذاری";
    public const string LoadReportForm = "در حال بارگذاری فرم گزارش...";
    public const string Loading = "در حال بارگذاری...";
    public const string LoadingPayableInvoices = "در حال بارگذاری فاکتورهای پرداختنی...";
    public const string MaturityDays = "روز سررسید";
    public const string MaturityTotalAmount = "مبلغ سررسیدها";
    public const string Message = "پیام";
    public const string MonthPeriod = "ماهانه";
    public const string NoExportData = "داده‌ای برای خروجی وجود ندارد";
    public const string NotAvailable = "ندارد";
    /// <summary>
    /// Ends with a colon, as PeriodType does, so it can serve as a label in front of a chosen
    /// value.
    /// </summary>
    public const string OperationType = "نوع عملیات:";
    public const string PayableFAccountCode = "کد طرف حساب";
    public const string PayableFAccountName = "نام طرف حساب";
    public const string PayableInvoiceDocNo = "شماره فاکتور";
    public const string Period = "دوره";
    public const string PeriodType = "نوع دوره:";
    public const string PersonProfileRptTabTitle = "پرونده شخص";
    public const string ProcessingData = "در حال پردازش اطلاعات...";
    public const string ReceivableAmount = "مبلغ قابل دریافت";
    public const string RecordNotFound = "رکورد یافت نشد";
    public const string RemainingAmount = "مانده";
    public const string Row = "ردیف";
    /// <summary>
    /// Unlike SettlementsMaturityReport, this title ends with a space, so text joined after it
    /// stays separated.
    /// </summary>
    public const string SPPeriodReportTitle = "گزارش سررسید تسویه‌ها ";
    public const string SPSettlements = "تسویه‌ها";
    public const string SPYearLabel = "سال";
    public const string SeasonPeriod = "فصلی";
    public const string SelectDay = "انتخاب روز";
    public const string SelectMonth = "انتخاب ماه";
    public const string SelectSeason = "انتخاب فصل";
    public const string SelectWeek = "انتخاب هفته";
    public const string SelectYear = "انتخاب سال";
    public const string SettlementCalculation = "محاسبات تسویه";
    public const string SettlementsMaturityReport = "گزارش سررسید تسویه‌ها";
    public const string Show = "در حال نمایش...";
    public const string WeekPeriod = "هفتگی";
    public const string YearPeriod = "سالانه";
}
