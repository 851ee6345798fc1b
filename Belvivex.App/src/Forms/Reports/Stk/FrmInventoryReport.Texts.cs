/*
 * Declares the inventory report's user-facing texts as constants on the partial AppMessage class
 * in the root namespace. In the Stk namespace it declares the log and grid texts, the source name
 * used in logs and the permission keys of the report. All values are literal constants, so they
 * are fixed at compile time and carry no logic.
 */
namespace Belvivex.App
{
    /// <summary>
    /// این قطعه: متن‌های گزارش موجودی انبار (FrmInventoryReport).
    /// </summary>
    public static partial class AppMessage
    {
        public const string Inventory_Report = "گزارش موجودی کالا";
        public const string SelectWarehouse = "انتخاب انبار";
        public const string AllStockWarehouses = "همه انبارها";
        public const string RebuildInventory = "بازسازی موجودی";
        public const string Confirm_RebuildInventory = "موجودی همه انبارها از روی اسناد انبار بازسازی شود؟";
        /// <summary>
        /// Holds a {0} placeholder for the row count; for example, string.Format with 12 yields the
        /// message ending in ": 12".
        /// </summary>
        public const string Success_RebuildInventory = "بازسازی موجودی انجام شد. تعداد ردیف: {0}";
        /// <summary>
        /// Like the other Error_ texts, this ends with a colon and a space, so text appended to it
        /// follows the separator directly.
        /// </summary>
        public const string Error_RebuildInventory = "خطا در بازسازی موجودی: ";
        public const string Permission_DenyRebuildInventory = "اجازه بازسازی موجودی را ندارید.";
        public const string Error_Inventory_Report = "خطا در گزارش موجودی: ";
        public const string Error_Inventory_ReportCreatePDF = "خطا در ساخت PDF گزارش موجودی: ";
        public const string Error_ExcelExport = "خطا در خروجی اکسل: ";
        public const string Info_ValidationDateToPDFTodayDate = "گزارش با تاریخ امروز ساخته می‌شود.";
        public const string Info_DataForChart = "داده‌ای برای نمودار وجود ندارد.";
        public const string Validation_ChooseRowGridView = "لطفا یک ردیف را انتخاب کنید.";
        public const string Validation_InvalidProductId = "شناسه کالا معتبر نیست.";
        public const string Status_LoadingInventoryReport = "در حال بارگذاری گزارش موجودی...";
        public const string ProgressStatus_DBQuery = "در حال خواندن از پایگاه داده...";
        public const string ProgressStatus_DataMapping = "در حال آماده‌سازی داده‌ها...";
        public const string PrdProfile = "کارت کالا";
        public const string ShowProductCode = "کد کالا";
        public const string ShowProductName = "نام کالا";
        public const string Quantity = "موجودی";
        public const string Name = "Name";
        public const string Id = "Id";
        public const string Error = "خطا";
        public const string Warning = "هشدار";
        public const string Info = "اطلاع";
        public const string Sign_DoubleDot = "/";
        public const string Sign_Dash = "-";
        /// <summary>
        /// Both font constants return the same family name, Tahoma, whatever their names suggest.
        /// </summary>
        public const string FontIranSans = "Tahoma";
        public const string FontIranSansDN = "Tahoma";
    }
}

namespace Belvivex.App.Forms.Reports.Stk
{
    /// <summary>
    /// متن‌ها و نام‌های گزارش موجودی انبار
    /// </summary>
    internal static class LogMessages
    {
        public const string Inv_FrmInvRep = "FrmInventoryReport";
        public const string Inv_InvRep = "_گزارش_موجودی";
        public const string Inv_ReportLoadError = "خطا در بارگذاری گزارش موجودی: ";
        public const string Inv_LoadingReportError = "خطا در بارگذاری داده‌های گزارش: ";
        public const string Inv_RowNum = "ردیف";
        public const string Inv_WarehouseName = "انبار";
        public const string Inv_MeasureUnit = "واحد اصلی";
        /// <summary>
        /// Plain literals equal to the words they name; Inv_Number, Inv_String and Inv_Decimal act
        /// as column-kind tokens beside the ProductId column name.
        /// </summary>
        public const string Inv_ProductId = "ProductId";
        public const string Inv_Number = "Number";
        public const string Inv_String = "String";
        public const string Inv_Decimal = "Decimal";
        /// <summary>
        /// A .NET custom numeric format: grouping separators, at least one integer digit and up to
        /// three decimals. In the invariant culture, 1234.5 shows as 1,234.5, 1234.56789 as
        /// 1,234.568, and 0.25 as 0.25.
        /// </summary>
        public const string Inv_N3 = "#,0.###";
        public const string FromDataGridView_PDFTitle = "گزارش موجودی کالا";
        public const string General_Informationgrd = "grdQ";
        public const string General_Informationctrl = "ToolbarControl";
    }

    internal static class LogSource
    {
        public const string InventoryForm = "FrmInventoryReport";
    }

    /// <summary>
    /// کلیدهای دسترسی گزارش موجودی انبار
    /// </summary>
    internal static class AppPermission
    {
        /// <summary>
        /// Permission keys, one per action of the report. Unlike the nameof tables, these are fixed
        /// literals, so renaming a member leaves its key unchanged.
        /// </summary>
        public const string Inv_CanRebuild = "Stk_InventoryReport_Rebuild";
        public const string Inv_CanExcelButton = "Stk_InventoryReport_Excel";
        public const string Inv_CanPDFButton = "Stk_InventoryReport_Pdf";
        public const string Inv_CanToChart = "Stk_InventoryReport_Chart";
        public const string Inv_CanProfileView = "Stk_InventoryReport_ProfileView";
    }
}
