/*
 * Holds the column headers and warning texts of the product selector as const strings, which are
 * copied into their callers at compile time.
 */
namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// Text table of FrmInvShiftProductSelector.cs.
/// </summary>
internal static class LangCulture
{
    public const string IsSelected = "انتخاب";
    public const string SortedIndex = "ردیف";
    public const string WarehouseName = "انبار";
    public const string ProductCode = "کد کالا";
    public const string ProductName = "نام کالا";
    public const string StockQuantity = "موجودی";
    public const string AverageCost = "میانگین بهای تمام شده";
    public const string MainUnit = "واحد اصلی";
    public const string EmptyCell = "-";
    public const string Delete = "حذف";
    public const string Unit = "واحد";
    public const string Quantity = "مقدار";
    public const string CalculatedQuantity = "مقدار به واحد اصلی";
    public const string RemainingAfterTransfer = "مانده پس از انتقال";
    public const string TotalCost = "جمع بها";
    /// <summary>
    /// Product through ProductRemaining are fragments that carry their own leading and trailing
    /// spaces and punctuation. Joined in sequence they form one line per product, so editing a
    /// space or the colon changes the joined text.
    /// </summary>
    public const string Product = "کالای ";
    public const string QuantityZero = ": مقدار صفر است";
    public const string StockLow = ": موجودی ";
    public const string RequiredQuantity = "، مقدار لازم ";
    public const string ProductRemaining = "، مانده ";
    /// <summary>
    /// Ends in a newline, so whatever follows starts on the next line; AndMore likewise opens with
    /// one.
    /// </summary>
    public const string SourceStockNotFullyAvailable = "موجودی انبار مبدأ برای این کالاها کافی نیست:\n";
    public const string NewLine = "\n";
    public const string AndMore = "\nو ";
    public const string MoreProducts = " کالای دیگر";
    public const string Warning = "هشدار";
    public const string NoProductsSelected = "هیچ کالایی انتخاب نشده است";
}
