/*
 * Defines the string keys used to check sale-order permissions; nameof makes each value equal its
 * identifier, so renaming a constant also changes the key it stands for.
 */
namespace Belvivex.App.Constants
{
    /// <summary>
    /// Permission keys of the sale order form (checked through Session.PermissionService); each key is its own name.
    /// </summary>
    internal static class PermissionKeys
    {
        /// <summary>
        /// nameof is evaluated at compile time, so these stay true const fields that can be used in
        /// switch cases and attribute arguments; internal limits them to this assembly.
        /// </summary>
        public const string NewSaleOrder = nameof(NewSaleOrder);
        public const string DeleteSaleOrder = nameof(DeleteSaleOrder);
        public const string ViewSaleOrder = nameof(ViewSaleOrder);
        public const string EditSaleOrder = nameof(EditSaleOrder);
        public const string ExcelSaleOrder = nameof(ExcelSaleOrder);
        public const string PdfSaleOrder = nameof(PdfSaleOrder);
        public const string CalcOrderProfit = nameof(CalcOrderProfit);
        public const string SeePersonWorkSheet = nameof(SeePersonWorkSheet);
        public const string CalcPaymentMaturity = nameof(CalcPaymentMaturity);
        public const string StartSaleInvoice = nameof(StartSaleInvoice);
        public const string EditSaleOrderProductPrice = nameof(EditSaleOrderProductPrice);
        public const string EditSaleOrderProductDiscount = nameof(EditSaleOrderProductDiscount);
        public const string EditDefaultCurrency = nameof(EditDefaultCurrency);
        public const string IntegrationWithWebSite = nameof(IntegrationWithWebSite);
        public const string SpManually = nameof(SpManually);
        public const string EditGlobalSettings = nameof(EditGlobalSettings);
        public const string ImportantOrderManually = nameof(ImportantOrderManually);
    }
}
