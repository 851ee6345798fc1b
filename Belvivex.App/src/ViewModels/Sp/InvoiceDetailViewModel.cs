/*
 * Maps a stored InvoiceDetails line to a flat grid row. FromInvoiceDetail copies ids, names,
 * prices and the stored computed amounts, and keeps the source line in OriginalInvoiceDetail.
 * Several properties are aliases that read and write another property, or read-only views that
 * turn null into 0. These let different grid columns bind to the same value. ToViewModel is a
 * shorter way to call FromInvoiceDetail.
 */
using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels.Sp;

/// <summary>
/// One invoice line as the invoice grids show it.
/// </summary>
public class InvoiceDetailViewModel
{
    public long SortIndex { get; set; }
    public long Id { get; set; }
    public long ProductId { get; set; }
    public string? ProductCode { get; set; }
    public string ProductName { get; set; } = string.Empty;
    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    public long MainUnitId { get; set; }
    public decimal UnitPrice { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// Starts at 1, so a row that never sets it is divided by 1 in CalculatedUnitPrice.
    /// </summary>
    public decimal ConversionRate { get; set; } = 1;
    public decimal? DiscountAmount { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? TaxPercent { get; set; }
    public decimal? PurchaseCost { get; set; }
    public decimal? PurchaseCostTaxAmount { get; set; }
    public string Description { get; set; } = string.Empty;
    public InvoiceDetails? OriginalInvoiceDetail { get; set; }
    /// <summary>
    /// Starts empty and never null, so it can be enumerated before any units are loaded.
    /// FromInvoiceDetail leaves it empty.
    /// </summary>
    public List<InvoiceUnitItem> AvailableUnits { get; set; } = new();

    /// <summary>
    /// This and the amounts below are stored values. They are copied from the line and never
    /// recalculated when Quantity or UnitPrice change.
    /// </summary>
    public decimal CalculatedQuantity { get; set; }
    public decimal Amount { get; set; }
    public decimal? AfterDiscountAmount { get; set; }
    public decimal? TaxAmount { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal FinalAmount { get; set; }
    public decimal MainUnitCostPrice { get; set; }

    /// <summary>Same as SortIndex.</summary>
    public long RowNumber { get => SortIndex; set => SortIndex = value; }
    /// <summary>Same as SortIndex.</summary>
    public long Row { get => SortIndex; set => SortIndex = value; }
    /// <summary>Same as Quantity.</summary>
    public decimal Qty { get => Quantity; set => Quantity = value; }
    /// <summary>Same as Description.</summary>
    public string DetailDescription { get => Description; set => Description = value; }
    /// <summary>DiscountAmount, 0 when none.</summary>
    public decimal Discount => DiscountAmount ?? 0;
    /// <summary>Same as AfterDiscountAmount, 0 when none.</summary>
    public decimal AmountAfterDiscount => AfterDiscountAmount ?? 0;
    /// <summary>Same as TotalAmount.</summary>
    public decimal NetAmount => TotalAmount;
    /// <summary>Same as TotalAmount.</summary>
    public decimal TotalPrice => TotalAmount;
    /// <summary>Unit price in the main unit (UnitPrice / ConversionRate).</summary>
    public decimal CalculatedUnitPrice => ConversionRate != 0 ? UnitPrice / ConversionRate : UnitPrice;
    /// <summary>
    /// FromInvoiceDetail does not fill these four, so a mapped row keeps them at 0 or null.
    /// </summary>
    public decimal AmountRial { get; set; }
    public decimal DiscountAmountRial { get; set; }
    public string? BatchNumber { get; set; }
    public decimal Plus { get; set; }

    /// <summary>
    /// Builds a grid row from a stored invoice line, with the line's computed amounts.
    /// </summary>
    public static InvoiceDetailViewModel FromInvoiceDetail(InvoiceDetails detail)
    {
        // ConversionRate is recovered as CalculatedQuantity divided by Quantity, so 24 for a
        // quantity of 2 gives 12. A zero quantity gives 1 to avoid dividing by zero. A missing
        // Product or Unit leaves the code null and the names empty.
        return new InvoiceDetailViewModel
        {
            SortIndex = detail.SortIndex,
            Id = detail.Id,
            ProductId = detail.ProductId,
            ProductCode = detail.Product?.Code,
            ProductName = detail.Product?.Name ?? string.Empty,
            UnitId = detail.UnitId,
            UnitName = detail.Unit?.Name ?? string.Empty,
            MainUnitId = detail.MainUnitId,
            UnitPrice = detail.UnitPrice,
            Quantity = detail.Quantity,
            ConversionRate = detail.Quantity != 0 ? detail.CalculatedQuantity / detail.Quantity : 1,
            DiscountAmount = detail.DiscountAmount,
            DiscountPercent = detail.DiscountPercent,
            TaxPercent = detail.TaxPercent,
            PurchaseCost = detail.PurchaseCost,
            PurchaseCostTaxAmount = detail.PurchaseCostTaxAmount,
            Description = detail.Description ?? string.Empty,
            CalculatedQuantity = detail.CalculatedQuantity,
            Amount = detail.Amount,
            AfterDiscountAmount = detail.AfterDiscountAmount,
            TaxAmount = detail.TaxAmount,
            TotalAmount = detail.TotalAmount,
            FinalAmount = detail.FinalAmount,
            MainUnitCostPrice = detail.MainUnitCostPrice,
            OriginalInvoiceDetail = detail
        };
    }
}

/// <summary>
/// Lets a stored line be converted by calling detail.ToViewModel().
/// </summary>
public static class InvoiceDetailsViewModelExtensions
{
    /// <summary>
    /// The grid row of a stored invoice line.
    /// </summary>
    public static InvoiceDetailViewModel ToViewModel(this InvoiceDetails detail) => InvoiceDetailViewModel.FromInvoiceDetail(detail);
}
