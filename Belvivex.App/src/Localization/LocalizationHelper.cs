/*
 * Keeps the texts of the periodic sales and purchases report as compile-time constants in one part
 * of the partial LocalizationHelper class. Because they are const, each value is copied into the
 * code that uses it when that code compiles, so a changed text only appears after that code is
 * rebuilt. Member names must stay unique across every part of the class.
 */
namespace Belvivex.App.Localization;

/// <summary>
/// Texts of the periodic sales/purchases report (FrmSalePurchasePeriodicReport). RowNumber is a
/// column name and the Type entries are column-kind tokens, so those keep their own names.
/// </summary>
internal static partial class LocalizationHelper
{
    public const string PleaseWait = "لطفا صبر کنید...";
    public const string LoadingData = "در حال بارگذاری اطلاعات...";
    public const string UnexpectedError = "خطای پیش‌بینی نشده";
    public const string Error = "خطا";
    public const string PeriodicReport = "گزارش دوره‌ای";
    public const string ErrorExportingToPDF = "خطا در خروجی PDF";
    public const string ReportDataIsEmpty = "داده‌ای برای گزارش وجود ندارد";
    public const string Confirmation = "تایید";
    public const string ErrorWhileExporting = "خطا در خروجی گرفتن";
    public const string ThereIsNoDataForDisplay = "داده‌ای برای نمایش وجود ندارد";
    public const string ShowAll = "همه انبارها";
    public const string AllProducts = "همه کالاها";
    public const string SelectYears = "انتخاب سال‌ها";
    public const string PeriodTypeDay = "روزانه";
    public const string PeriodTypeWeek = "هفتگی";
    public const string PeriodTypeMonth = "ماهانه";
    public const string PeriodTypeSeason = "فصلی";
    public const string PeriodTypeYear = "سالانه";
    public const string All = "همه";
    public const string Week = "هفته";
    public const string IsConnectingToDataSource = "در حال اتصال به پایگاه داده...";
    public const string InProgressAnalyze = "در حال تحلیل اطلاعات...";
    public const string InProgressAnalyzeCompletion = "در حال تکمیل تحلیل...";
    public const string CreateReport = "در حال ساخت گزارش...";
    public const string ErrorLoadingData = "خطا در بارگذاری اطلاعات";
    public const string ErrorInLoadingPeriodicReport = "خطا در بارگذاری گزارش دوره‌ای";
    /// <summary>
    /// nameof makes the value the identifier itself, the string "RowNumber", so renaming the
    /// constant changes its value. The header users see is the separate ColumnRowNumber text.
    /// </summary>
    public const string RowNumber = nameof(RowNumber);
    public const string ColumnRowNumber = "ردیف";
    /// <summary>
    /// TypeString, TypeDecimal and TypeNumeric follow the same rule: each value equals its own
    /// name, so renaming one changes the token it carries.
    /// </summary>
    public const string TypeString = nameof(TypeString);
    public const string DateRange = "بازه زمانی";
    public const string Quantity = "مقدار";
    public const string TypeDecimal = nameof(TypeDecimal);
    public const string AmountBeforeDiscount = "مبلغ قبل از تخفیف";
    public const string TotalDiscount = "جمع تخفیف";
    public const string AmountAfterDiscount = "مبلغ پس از تخفیف";
    public const string TotalTax = "جمع مالیات";
    public const string FinalAmount = "مبلغ نهایی";
    public const string TypeNumeric = nameof(TypeNumeric);
    public const string SalesReturn = "برگشت از فروش";
    public const string Sale = "فروش";
    public const string PurchaseReturn = "برگشت از خرید";
    public const string Purchase = "خرید";
}
