/*
 * Holds the user interface texts of the cost-price management form as compile-time constants.
 * AppResources is a partial class, so other parts add their own texts to the same type, and the
 * constant names here must not clash with theirs. PermissionCodes holds the fixed permission
 * strings of the same form. Because these are const, their values are copied into every place that
 * uses them when it is compiled, so a changed value takes effect only where that code is rebuilt.
 */
namespace Belvivex.App
{
    /// <summary>
    /// متن‌های رابط کاربری (partial: هر بخش برنامه متن‌های خود را در قطعه خود می‌افزاید).
    /// این قطعه: فرم مدیریت بهای تمام‌شده کالا.
    /// </summary>
    internal static partial class AppResources
    {
        /// <summary>
        /// A font family name only; if the font is not installed, Windows substitutes another one.
        /// </summary>
        public const string DefaultFontName = "Tahoma";
        public const string RptCostPriceManage = "مدیریت بهای تمام‌شده کالا";
        /// <summary>
        /// Used as the constant name as it stands.
        /// </summary>
        public const string RptPrdGird = "گزارش بهای تمام‌شده کالاها";
        /// <summary>
        /// CostPriceTable and ProductCostTable are separate constants with similar texts; changing
        /// one does not change the other.
        /// </summary>
        public const string CostPriceTable = "جدول بهای تمام‌شده";
        public const string ProductCostTable = "جدول بهای تمام‌شده کالا";
        public const string ProductInformation = "اطلاعات کالا";
        public const string ProductId = "شناسه کالا";
        public const string ProductCode = "کد کالا";
        public const string ProductName = "نام کالا";
        public const string Product = "کالا";
        public const string Code = "کد";
        /// <summary>
        /// CurrentCostPrice and CurrentPrice are separate texts, so one can be a full label and the
        /// other a short header.
        /// </summary>
        public const string CurrentCostPrice = "بهای تمام‌شده فعلی";
        public const string CurrentPrice = "بهای فعلی";
        public const string CalculatedCostPrice = "بهای تمام‌شده محاسبه‌شده";
        public const string NewCalculatedPrice = "بهای محاسبه‌شده جدید";
        public const string Difference = "اختلاف";
        public const string CostPriceCalculationMethod = "روش محاسبه بهای تمام‌شده";
        public const string Method = "روش";
        public const string LastCalculationDate = "تاریخ آخرین محاسبه";
        public const string CalculatedDate = "تاریخ محاسبه";
        public const string CalculateAll = "محاسبه همه";
        public const string CalculationApply = "اعمال محاسبه";
        public const string ManualEdit = "ویرایش دستی";
        public const string Registration = "ثبت";
        public const string Perform = "انجام";
        public const string Performing = "در حال انجام...";
        public const string Informing = "اطلاع‌رسانی";
        public const string Error = "خطا";
        public const string Nothing = "هیچ";
        public const string With = "با";
        public const string Without = "بدون";
        public const string NumberOfRecords = "تعداد رکورد";
        public const string TotalCount = "تعداد کل";
        public const string TotalProducts = "تعداد کالاها";
        public const string SelectedProducts = "کالاهای انتخاب‌شده";
        public const string SuccessfulCount = "تعداد موفق";
        public const string FailureCount = "تعداد ناموفق";
        /// <summary>
        /// The full-sentence messages end with a period.
        /// </summary>
        public const string SuccessOperation = "عملیات با موفقیت انجام شد.";
        public const string CostPriceForXProducts = "بهای تمام‌شده برای";
        public const string CostPriceCalculationDone = "محاسبه بهای تمام‌شده انجام شد.";
        /// <summary>
        /// Texts that end with a colon and a space are prefixes; an error or detail text is
        /// appended after them.
        /// </summary>
        public const string CostPriceCalculationFailedInUi = "خطا در محاسبه بهای تمام‌شده: ";
        public const string CostPriceError = "خطا در بهای تمام‌شده: ";
        public const string CostPriceFailure = "ثبت بهای تمام‌شده انجام نشد: ";
        /// <summary>
        /// A question text meant for a yes/no confirmation.
        /// </summary>
        public const string UpdateConfirm = "بهای تمام‌شده کالاهای انتخاب‌شده ثبت شود؟";
        public const string ErrorLoadingData = "خطا در بارگذاری اطلاعات: ";
        public const string FailedLoad = "بارگذاری انجام نشد: ";
        public const string ErrorCleaningResourcesInOnFormClosing = "خطا در آزادسازی منابع هنگام بستن فرم: ";
        public const string NoActiveProducts = "کالای فعالی وجود ندارد.";
        public const string NoDataToExport = "داده‌ای برای خروجی وجود ندارد.";
        public const string NoDataToShow = "داده‌ای برای نمایش وجود ندارد.";
        public const string InvalidProductId = "شناسه کالا معتبر نیست.";
        public const string PleaseSelectAMethod = "لطفا روش محاسبه را انتخاب کنید.";
        public const string PleaseSelectAProduct = "لطفا یک کالا انتخاب کنید.";
        public const string PleaseSelectAtLeastOneProduct = "لطفا حداقل یک کالا انتخاب کنید.";
        public const string PleaseSelectAProductForManualCostPriceEntry = "لطفا کالای ثبت دستی بهای تمام‌شده را انتخاب کنید.";
        /// <summary>
        /// The range appears only in this text, written with Persian digits; it does not enforce
        /// anything by itself.
        /// </summary>
        public const string PleaseEnterAValidNumberBetween1And100 = "لطفا عددی بین ۱ تا ۱۰۰ وارد کنید.";
        public const string PdfExportFailed = "خطا در خروجی PDF: ";
        /// <summary>
        /// Shares its meaning with ErroCode.ModuleNC_ExportInto_Excel of FrmOverdueInvoices, but it
        /// is a separate constant with its own text.
        /// </summary>
        public const string ExcelExportFailed = "خطا در خروجی اکسل: ";
        public const string SuccessExcelReportCreation = "فایل اکسل گزارش ساخته شد.";
        public const string ChartCreationFailed = "خطا در ساخت نمودار: ";
    }

    /// <summary>
    /// کلیدهای دسترسی فرم مدیریت بهای تمام‌شده
    /// </summary>
    internal static class PermissionCodes
    {
        /// <summary>
        /// Every code uses the Stk_CostPrice_ prefix followed by the operation; the values are
        /// plain strings compared exactly as written.
        /// </summary>
        public const string CostPriceCalc = "Stk_CostPrice_Calc";
        public const string CostPriceEdit = "Stk_CostPrice_Edit";
        public const string InventoryLevel = "Stk_CostPrice_InventoryLevel";
        public const string CostPriceChart = "Stk_CostPrice_Chart";
        public const string CostPriceExcel = "Stk_CostPrice_Excel";
        public const string CostPricePrint = "Stk_CostPrice_Print";
    }
}
