// Texts FrmInventoryShift reads through its ResourcesLogic classes (no .resx exists; the strings live here).
// Grid column names equal the InventoryShiftDetailViewModel properties they are bound to.
namespace Belvivex.App.Resources
{
    /// <summary>
    /// Five classes in this file share the name ResourcesLogic, each in a different namespace. A
    /// bare ResourcesLogic reference reaches whichever one the namespace or using directive in
    /// scope selects. This one holds the form's general texts.
    /// </summary>
    internal static class ResourcesLogic
    {
        /// <summary>
        /// This is a .NET custom numeric format. It groups thousands with the culture's separator
        /// and shows up to four decimals only when they exist, so 1234567.5 formats as 1,234,567.5
        /// under the invariant culture and 12 formats as 12.
        /// </summary>
        public const string ThreeDigitGrouping = "#,0.####";
        public const string InitForm = "در حال بارگذاری حواله انتقال ...";
        public const string NewInventoryShift = "حواله انتقال جدید";
        public const string EditInventoryShift = "ویرایش حواله انتقال";
        public const string ViewInventoryShift = "مشاهده حواله انتقال";
        public const string AutoNumber = "شماره خودکار";
        /// <summary>
        /// Ends with a space so a number or name appended directly stays separated; TitleSeparator
        /// below likewise carries its own spaces.
        /// </summary>
        public const string InventoryShiftTabPageName = "حواله انتقال ";
        public const string TitleSeparator = " - ";
        public const string ConfirmNewInventoryShift = "حواله انتقال جدید باز شود؟";
        public const string ConfirmEditInventoryShift = "این حواله انتقال ویرایش شود؟";
        public const string NoInventoryShiftSelected = "حواله انتقالی انتخاب نشده است.";
        public const string Question = "سوال";
        public const string Error = "خطا";
        public const string ExportToExcelError = "خطا در خروجی اکسل: ";
        public const string ExportToPdfError = "خطا در خروجی PDF: ";
    }
}

namespace Belvivex.App.Resources.Generated
{
    internal static class ResourcesLogic
    {
        internal static class DataGridViewTextBoxColumn
        {
            /// <summary>
            /// The constant's name and its value differ: this column binds to SortIndex, not to a
            /// property called RowIndex. Only the value has to match the model.
            /// </summary>
            public const string RowIndex = "SortIndex";
            public const string Row = "ردیف";
            public const string ProductName = "ProductName";
            public const string ProductNameHeader = "کالا";
            public const string Unit = "UnitName";
            public const string Quantity = "Quantity";
            public const string QuantityHeader = "مقدار";
            /// <summary>
            /// Bound to Amount, just as BuyPrice below is bound to UnitCost; as with RowIndex, the
            /// value decides the binding.
            /// </summary>
            public const string SalesTotalManual = "Amount";
            public const string SalesTotalManualHeader = "مبلغ کل";
            public const string SalePrice = "SalePrice";
            public const string SalePriceHeader = "قیمت فروش";
            public const string BuyPrice = "UnitCost";
            public const string BuyPriceHeader = "قیمت خرید";
            public const string Description = "Description";
            public const string DescriptionHeader = "شرح";
        }
    }
}

namespace Belvivex.App.Resources.Logging
{
    internal static class ResourcesLogic
    {
        /// <summary>
        /// The constant names take the form of the form's event handlers and operations, while each
        /// value is a Persian text.
        /// </summary>
        public const string DelDetails_Click = "حذف ردیف حواله انتقال";
        public const string ExcelExp = "خروجی اکسل حواله انتقال";
        public const string PdfExp = "خروجی PDF حواله انتقال";
        public const string OrderEntityIsInvalidForModelLoading = "حواله انتقال معتبر نیست.";
        public const string btn_Apply_Click = "اعمال حواله انتقال";
        public const string btn_save_Click = "ذخیره حواله انتقال";
        public const string btn_sourcewarehouse_Click = "انتخاب انبار مبدا";
        public const string btn_destinationwarehouse_Click = "انتخاب انبار مقصد";
        public const string dgv_Details_CellClick = "انتخاب واحد ردیف";
        public const string dgv_Details_CellValueChanged = "تغییر ردیف حواله انتقال";
    }
}

namespace Belvivex.App.Resources.Options
{
    internal static class ResourcesLogic
    {
        public const string EditSaveNotAllowedTooltip = "انبار مبدا حواله ذخیره‌شده قابل تغییر نیست.";
        public const string EditDestinationWarehouseNotAllowedTooltip = "انبار مقصد حواله ذخیره‌شده قابل تغییر نیست.";
        public const string Products = "واحد";
    }
}

namespace Belvivex.App.Resources.Forms
{
    internal static class ResourcesLogic
    {
        public const string NoRowsToExport = "ردیفی برای خروجی وجود ندارد.";
        public const string Info = "اطلاعات";
        /// <summary>
        /// Starts with an underscore and carries no extension. Extension_xlsx includes its leading
        /// dot, so these parts can be joined by plain concatenation with no separator added.
        /// </summary>
        public const string ExportCurrentInvoiceDetailsFileName = "_InventoryShiftDetails";
        public const string Extension_xlsx = ".xlsx";
        public const string ExportPrintFileNamePrefix = "InventoryShift_";
    }
}
