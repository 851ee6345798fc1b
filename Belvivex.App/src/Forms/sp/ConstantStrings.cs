/*
 * Supplies the sale invoice grid with column keys as constants.
 */
using Belvivex.App.ViewModels.Sp;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name, except the names of the grid's
/// bound columns, which are the InvoiceDetailViewModel properties the columns bind.
/// </summary>
internal static class ConstantStrings
{
    /// <summary>
    /// The value is the InvoiceDetailViewModel property named inside nameof, not this constant's
    /// own name, so renaming that property changes the value and the column binding follows it; the
    /// pairs are uneven, for example UserPriceDiscount holds "DiscountAmount" while
    /// UserDiscountAmount holds "Discount".
    /// </summary>
    public const string UserUnitName = nameof(InvoiceDetailViewModel.UnitName);
    public const string UserQuantity = nameof(InvoiceDetailViewModel.Quantity);
    public const string UserUnitPrice = nameof(InvoiceDetailViewModel.UnitPrice);
    public const string UserPriceDiscount = nameof(InvoiceDetailViewModel.DiscountAmount);
    public const string UserDiscountRate = nameof(InvoiceDetailViewModel.DiscountPercent);
    public const string UserPriceDiscountTax = nameof(InvoiceDetailViewModel.TaxPercent);
    public const string UserAmount = nameof(InvoiceDetailViewModel.Amount);
    public const string UserAfterDiscountAmount = nameof(InvoiceDetailViewModel.AfterDiscountAmount);
    public const string UserDiscountAmount = nameof(InvoiceDetailViewModel.Discount);
    public const string UserNetAmount = nameof(InvoiceDetailViewModel.NetAmount);
    /// <summary>
    /// From here each value equals the constant's own name, except UserProductName, which holds the
    /// view model's ProductName.
    /// </summary>
    public const string RowNumber = nameof(RowNumber);
    public const string UserRowNumber = nameof(UserRowNumber);
    public const string ProductCode = nameof(ProductCode);
    public const string UserCode = nameof(UserCode);
    public const string UserProductName = nameof(InvoiceDetailViewModel.ProductName);
    public const string UserUnit = nameof(UserUnit);
    public const string Quantity = nameof(Quantity);
    public const string Amount = nameof(Amount);
    public const string UnitPrice = nameof(UnitPrice);
}
