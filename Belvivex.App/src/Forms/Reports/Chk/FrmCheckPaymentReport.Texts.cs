/*
 * Holds the compile-time constants of the cheque payment report: period kind values, combo member
 * names, permission keys, Persian interface texts, and the grid column property names with their
 * headers. Unlike the name-key tables elsewhere, these are literal values used as they are, and as
 * const fields they are copied into every use when compiled. ColName_CheckPayRpt and
 * ColHeader_CheckPayRpt share member names, so a column's header is found by using the same member
 * of the other class.
 */
namespace Belvivex.App.Forms.Reports.Chk
{
    /// <summary>
    /// Period kinds of the cheque reports (lower-case; DateTimeHelper.GetPeriodValue groups by
    /// year, quarter and month, and the two "last days" kinds keep the day).
    /// </summary>
    internal static class IReport_PeriodType
    {
        /// <summary>
        /// Season holds "quarter", so a period kind read back from text matches Season only as
        /// "quarter", never as "season".
        /// </summary>
        public const string LastSevenDay = "lastsevenday";
        public const string LastOneMonth = "lastonemonth";
        public const string Year = "year";
        public const string Season = "quarter";
        public const string Month = "month";
    }

    /// <summary>
    /// Display/value member names of the report combo boxes (KeyValuePair and PeriodTypeDto
    /// items: the text is in Value, the key in Key).
    /// </summary>
    internal static class FrmStndReportName_System
    {
        /// <summary>
        /// key holds "Value" and value holds "Key": with items whose text is in Value, key is the
        /// member name to display and value the member name to select by.
        /// </summary>
        public const string key = "Value";
        public const string value = "Key";
    }

    /// <summary>کلیدهای دسترسی منوی گزارش‌ها</summary>
    internal static class StClsReports
    {
        public const string ViewMnu = "Rpt_View";
        public const string ToExcelMnu = "Rpt_ToExcel";
        public const string ToPdfMnu = "Rpt_ToPdf";
        public const string ToChartMnu = "Rpt_ToChart";
    }

    /// <summary>کلیدهای دسترسی گزارش چک‌های پرداختی</summary>
    internal static class StClsReports_PayTableFiles
    {
        public const string CheckPaymentReport = "FmCheckPaymentReport";
        /// <summary>
        /// Starts with the CheckPaymentReport value but is a separate string, so an exact-match
        /// check on one never matches the other.
        /// </summary>
        public const string PersonProfileReport = "FmCheckPaymentReport_ProfileReport";
    }

    internal static class WarningMessages
    {
        public const string NoRowSelected = "هیچ ردیفی انتخاب نشده است.";
    }

    internal static class FilterMessages
    {
        public const string AllCheckTypes = "همه انواع چک";
        public const string AllStatuses = "همه وضعیت‌ها";
        public const string AllYears = "همه سال‌ها";
        public const string AllSeasons = "همه فصل‌ها";
        public const string AllMonths = "همه ماه‌ها";
        public const string AllWeeks = "همه هفته‌ها";
        public const string AllDays = "همه روزها";
        /// <summary>
        /// Ends with a space so a week number can be appended directly, as WeekPeriodPrefix + 3
        /// giving the prefix, a space and 3.
        /// </summary>
        public const string WeekPeriodPrefix = "هفته ";
    }

    internal static class GraphTitles
    {
        public const string LastSevenDaysLabel = "هفت روز گذشته";
        public const string LastOneMonthLabel = "یک ماه گذشته";
        public const string PeriodYear = "سالانه";
        public const string PeriodSeason = "فصلی";
        public const string PeriodMonth = "ماهانه";
    }

    internal static class StringMessages
    {
        public const string Loading = "در حال بارگذاری...";
        public const string LoadingFloatAccounts = "در حال بارگذاری طرف حساب‌ها...";
        public const string ExtractingData = "در حال استخراج داده‌ها...";
        public const string BuildingReport = "در حال ساخت گزارش...";
        public const string Finalizing = "در حال نهایی‌سازی...";
        public const string Completing = "در حال تکمیل...";
        /// <summary>
        /// Standard .NET N0 format: group separators and no decimals, so 2500000 shows as 2,500,000
        /// under the invariant culture.
        /// </summary>
        public const string NumberFormat = "N0";
        public const string PersianDateSep = "/";
        public const string Underscore = "_";
    }

    /// <summary>نام ستون‌های گزارش چک‌های پرداختی (نام ویژگی ردیف‌ها)</summary>
    internal static class ColName_CheckPayRpt
    {
        /// <summary>
        /// Each value repeats its member name; since these name row properties, renaming a row
        /// property means changing the matching value here.
        /// </summary>
        public const string RowNumber = "RowNumber";
        public const string Period = "Period";
        public const string DocDate = "DocDate";
        public const string EffectiveDate = "EffectiveDate";
        public const string DocNo = "DocNo";
        public const string BankName = "BankName";
        public const string BranchInfo = "BranchInfo";
        public const string BankAccountNumber = "BankAccountNumber";
        public const string SerialNumber = "SerialNumber";
        public const string SayyadiId = "SayyadiId";
        public const string Issuer = "Issuer";
        public const string Amount = "Amount";
        public const string DueDate = "DueDate";
        public const string CheckType = "CheckType";
        public const string Status = "Status";
        public const string FloatAccount = "FloatAccount";
        public const string Description = "Description";
    }

    /// <summary>سرستون‌های گزارش چک‌های پرداختی</summary>
    internal static class ColHeader_CheckPayRpt
    {
        /// <summary>
        /// Same members as ColName_CheckPayRpt, one header per column name; adding a column means
        /// adding to both classes.
        /// </summary>
        public const string RowNumber = "ردیف";
        public const string Period = "دوره";
        public const string DocDate = "تاریخ سند";
        public const string EffectiveDate = "تاریخ اثر";
        public const string DocNo = "شماره سند";
        public const string BankName = "بانک";
        public const string BranchInfo = "شعبه";
        public const string BankAccountNumber = "شماره حساب";
        public const string SerialNumber = "سریال چک";
        public const string SayyadiId = "شناسه صیادی";
        public const string Issuer = "صادرکننده";
        public const string Amount = "مبلغ";
        public const string DueDate = "سررسید";
        public const string CheckType = "نوع چک";
        public const string Status = "وضعیت";
        public const string FloatAccount = "طرف حساب";
        public const string Description = "توضیحات";
    }

    /// <summary>
    /// Hidden column names and their headers are the same strings; RefrenceId is kept exactly as
    /// spelled.
    /// </summary>
    internal static class ColName_Hidden
    {
        public const string Id = "Id";
        public const string RefrenceId = "RefrenceId";
    }

    internal static class ColHeader_Hidden
    {
        public const string Id = "Id";
        public const string RefrenceId = "RefrenceId";
    }

    internal static class ButtonCaptions
    {
        public const string OK = "تایید";
    }

    internal static class ControlsCaptions
    {
        /// <summary>
        /// A font family name only; size and style are not set by this constant.
        /// </summary>
        public const string Font = "Tahoma";
    }
}
