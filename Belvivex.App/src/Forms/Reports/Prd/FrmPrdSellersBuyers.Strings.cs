/*
 * Holds the fixed texts of the sellers/buyers report, grouped into private nested static classes
 * by the part of the form that shows them; every member is a compile-time constant, so nothing
 * here runs or changes at run time.
 */
namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdSellersBuyers
    {
        private const string TitleMessageBox = "پیام";

        /// <summary>Permission keys of the sellers/buyers report; each key is its own name.</summary>
        private static class PermBackoffice
        {
            /// <summary>
            /// Each key is "PrdSellersBuyers." followed by the constant's own name, so a new key
            /// should follow the same pattern.
            /// </summary>
            public const string Excel = "PrdSellersBuyers.Excel";
            public const string Pdf = "PrdSellersBuyers.Pdf";
            public const string Profile = "PrdSellersBuyers.Profile";
            public const string Sale = "PrdSellersBuyers.Sale";
            public const string Purchase = "PrdSellersBuyers.Purchase";
            public const string SaleReturn = "PrdSellersBuyers.SaleReturn";
            public const string PurchaseReturn = "PrdSellersBuyers.PurchaseReturn";
        }

        private static class ComboLoadingProduct
        {
            public const string NoAnyArticleTypesUserAccess = "شما به هیچ نوع فاکتوری دسترسی ندارید.";
        }

        private static class UiMessages
        {
            public const string ChooseProductForFilter = "ابتدا کالا را انتخاب کنید.";
            /// <summary>
            /// Ends with ": " so the error text can be appended directly after it.
            /// </summary>
            public const string DataLoadErrorPrefix = "خطا در بارگذاری اطلاعات: ";
        }

        private static class BackOfficeMessage
        {
            public const string InvoiceFilterHasNotAnyRecord = "برای این فیلتر فاکتوری یافت نشد.";
        }

        private static class MsgstatusStrip
        {
            public const string NoRowExportToExcel = "داده‌ای برای خروجی وجود ندارد.";
            public const string ToExcelExportTitle = "هشدار";
        }

        private static class DocumentPaths
        {
            /// <summary>
            /// The extension includes its leading dot, so it can be appended straight to a file
            /// name with no separator.
            /// </summary>
            public const string ExcelExtensionOperatorText = ".xlsx";
            /// <summary>
            /// Ends with an underscore so whatever is appended after it stays separated from the
            /// prefix.
            /// </summary>
            public const string ExportedOfPecFormat = "فروشندگان_و_خریداران_";
        }

        private static class ExcelExportErrors
        {
            /// <summary>
            /// Like the other error prefixes, it ends with ": " ready for the error text.
            /// </summary>
            public const string ExportErrorPrefix = "خطا در ایجاد فایل اکسل: ";
        }

        private static class TxtHeaderReportForm
        {
            public const string PdfExportErrorPrefix = "خطا در ایجاد فایل PDF: ";
        }
    }
}
