/*
 * Holds the fixed Persian captions and messages of the stock document form, and reduces an
 * exception to an error title plus the message of its innermost cause.
 */
namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// متن‌های فرم سند انبار (FrmStockDoc.cs آنها را با نام Resources می‌خواند)
    /// </summary>
    internal static class StockDocTexts
    {
        /// <summary>
        /// Form titles for the two flow types, input and output.
        /// </summary>
        public const string txtDocIn = "رسید انبار";
        public const string txtDocOut = "حواله انبار";
        /// <summary>
        /// The mode words and L_Document end in a space, so they can be joined directly with the
        /// word that follows.
        /// </summary>
        public const string L_AddMode = "ثبت ";
        public const string L_EditMode = "ویرایش ";
        public const string L_FrmStockDoc_WatchMode = "مشاهده ";
        public const string L_Document = "سند ";
        public const string L_AskAddNew = "سند جدید باز شود؟";
        public const string L_AskEdit = "سند برای ویرایش باز شود؟";
        public const string L_Warning = "هشدار";
        public const string L_Error = "خطا";
        public const string L_NoDataCurrent = "سندی ذخیره نشده است.";
        public const string L_AskDelete = "سند انبار حذف شود؟";
        public const string L_NotDeleted = "سند قابل حذف نیست.";
        public const string L_Grid_RowNumber = "ردیف";
        public const string L_Title_Object = "کالا";
        public const string L_Grid_PickTitle = "انتخاب واحد";
        public const string L_Grid_Quantity = "مقدار";
        public const string L_Grid_Unit = "واحد";
        public const string L_Grid_ConversionRate = "ضریب تبدیل";
        public const string L_Grid_CalculatedQuantity = "مقدار به واحد اصلی";
        public const string L_Grid_CalculatedUnit = "واحد اصلی";
        public const string L_Grid_CostPerUnit = "بهای واحد";
        public const string L_Grid_SellPerUnit = "فی فروش";
        public const string L_Grid_UnitPriceCalculated = "فی به واحد اصلی";
        public const string L_Grid_Description = "شرح";
    }

    /// <summary>
    /// عنوان و متن پیام خطایی که گرید سند انبار گزارش می‌کند: پیام درونی‌ترین استثنا
    /// </summary>
    internal static class DbExceptionHandler
    {
        /// <summary>
        /// Walks the InnerException chain down to its end and returns its message with L_Error as
        /// the title. Example: an EF Core DbUpdateException that wraps a database exception yields
        /// the database exception's message.
        /// </summary>
        public static (string Title, string Message) Handle(Exception ex)
        {
            while (ex.InnerException != null)
                ex = ex.InnerException;
            return (StockDocTexts.L_Error, ex.Message);
        }
    }
}
