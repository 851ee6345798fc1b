namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// Text table of FrmInvShiftProductSelector.cs; each entry returns its own name.
/// </summary>
internal static class LangCulture
{
    public static string IsSelected => nameof(IsSelected);
    public static string SortedIndex => nameof(SortedIndex);
    public static string WarehouseName => nameof(WarehouseName);
    public static string ProductCode => nameof(ProductCode);
    public static string ProductName => nameof(ProductName);
    public static string StockQuantity => nameof(StockQuantity);
    public static string AverageCost => nameof(AverageCost);
    public static string MainUnit => nameof(MainUnit);
    public static string EmptyCell => nameof(EmptyCell);
    public static string Delete => nameof(Delete);
    public static string Unit => nameof(Unit);
    public static string Quantity => nameof(Quantity);
    public static string CalculatedQuantity => nameof(CalculatedQuantity);
    public static string RemainingAfterTransfer => nameof(RemainingAfterTransfer);
    public static string TotalCost => nameof(TotalCost);
    public static string Product => nameof(Product);
    public static string QuantityZero => nameof(QuantityZero);
    public static string StockLow => nameof(StockLow);
    public static string RequiredQuantity => nameof(RequiredQuantity);
    public static string ProductRemaining => nameof(ProductRemaining);
    public static string SourceStockNotFullyAvailable => nameof(SourceStockNotFullyAvailable);
    public static string NewLine => nameof(NewLine);
    public static string AndMore => nameof(AndMore);
    public static string MoreProducts => nameof(MoreProducts);
    public static string Warning => nameof(Warning);
    public static string NoProductsSelected => nameof(NoProductsSelected);
}
