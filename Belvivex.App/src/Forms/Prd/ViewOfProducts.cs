namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// One row of the product list grid built in FrmProdutcList.ButtonsAndGrid: the product with its two sale
    /// units and prices, tax account and stock.
    /// </summary>
    public class ViewOfProducts
    {
        public long Id { get; set; }
        public string ProductCode { get; set; }
        public string Barcode { get; set; }
        public string TaxNumber { get; set; }
        public string ProductName { get; set; }
        public string SaleUnit1Description { get; set; }
        public decimal? Price1 { get; set; }
        public string SaleUnit2Description { get; set; }
        public decimal? Price2 { get; set; }
        public string DefaultTaxAccountName { get; set; }
        public string StockUnit { get; set; }
        public string CurrencySymbol { get; set; }
        public bool UseInQRCodeMenu { get; set; }
        public decimal? CurrentStock { get; set; }
        public decimal? OptimumStockLevel { get; set; }
    }
}
