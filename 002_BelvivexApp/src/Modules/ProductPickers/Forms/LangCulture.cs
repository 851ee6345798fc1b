namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// Text table of FrmInvShiftProductSelector.cs; each entry returns its own name.
/// </summary>
internal static class LangCulture
{
    public const string IsSelected = nameof(IsSelected);
    public const string SortedIndex = nameof(SortedIndex);
    public const string WarehouseName = nameof(WarehouseName);
    public const string ProductCode = nameof(ProductCode);
    public const string ProductName = nameof(ProductName);
    public const string StockQuantity = nameof(StockQuantity);
    public const string AverageCost = nameof(AverageCost);
    public const string MainUnit = nameof(MainUnit);
    public const string EmptyCell = nameof(EmptyCell);
    public const string Delete = nameof(Delete);
    public const string Unit = nameof(Unit);
    public const string Quantity = nameof(Quantity);
    public const string CalculatedQuantity = nameof(CalculatedQuantity);
    public const string RemainingAfterTransfer = nameof(RemainingAfterTransfer);
    public const string TotalCost = nameof(TotalCost);
    public const string Product = nameof(Product);
    public const string QuantityZero = nameof(QuantityZero);
    public const string StockLow = nameof(StockLow);
    public const string RequiredQuantity = nameof(RequiredQuantity);
    public const string ProductRemaining = nameof(ProductRemaining);
    public const string SourceStockNotFullyAvailable = nameof(SourceStockNotFullyAvailable);
    public const string NewLine = nameof(NewLine);
    public const string AndMore = nameof(AndMore);
    public const string MoreProducts = nameof(MoreProducts);
    public const string Warning = nameof(Warning);
    public const string NoProductsSelected = nameof(NoProductsSelected);
}
