namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdSellersBuyers
    {
        private const string TitleMessageBox = "پیام";

        /// <summary>Permission keys of the sellers/buyers report; each key is its own name.</summary>
        private static class PermBackoffice
        {
            public const string PrintOfBankLedger = "PrdSellersBuyers.Excel";
            public const string ExportToPdf = "PrdSellersBuyers.Pdf";
            public const string CustomerLedger = "PrdSellersBuyers.Profile";
            public const string SaleBuy = "PrdSellersBuyers.Sale";
            public const string TurnBuy = "PrdSellersBuyers.Purchase";
            public const string BackToCustomerBuy = "PrdSellersBuyers.SaleReturn";
            public const string BackToCompanyBuy = "PrdSellersBuyers.PurchaseReturn";
        }

        private static class ComboLoadingProduct
        {
            public const string NoAnyArticleTypesUserAccess = "شما به هیچ نوع فاکتوری دسترسی ندارید.";
        }

        private static class UiMessages
        {
            public const string ChooseProductForFilter = "ابتدا کالا را انتخاب کنید.";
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
            public const string ExcelExtensionOperatorText = ".xlsx";
            public const string ExportedOfPecFormat = "فروشندگان_و_خریداران_";
        }

        private static class EE
        {
            public const string ExportErrorPrefix = "خطا در ایجاد فایل اکسل: ";
        }

        private static class TxtHeaderReportForm
        {
            public const string PdfExportErrorPrefix = "خطا در ایجاد فایل PDF: ";
        }
    }
}
