/*
 * Maps a stored OrderDetails line onto an order grid row and keeps the main-unit quantity in step.
 * UpdateFromOrderDetails(detail) copies the fields and derives the rate and display amounts. It
 * then calls the parameterless overload, which recomputes ConvertedQuantity. Call that overload
 * again after editing Quantity or ConversionRate. Row, Code and Price are aliases that read and
 * write other properties.
 */
using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels.Sp;

/// <summary>
/// One sale order line as the order grid shows it.
/// </summary>
public class OrderDetailViewModel
{
    public long RowNumber { get; set; }
    public long Id { get; set; }
    public long OrderId { get; set; }
    public long ProductId { get; set; }
    public string? ProductCode { get; set; }
    public string ProductName { get; set; } = string.Empty;
    public long UnitId { get; set; }
    public string UnitName { get; set; } = string.Empty;
    public long MainUnitId { get; set; }
    public decimal UnitPrice { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// Starts at 1 and is kept as it is when a mapped line has zero quantity.
    /// </summary>
    public decimal ConversionRate { get; set; } = 1;
    /// <summary>Quantity in the product's main unit (Quantity x ConversionRate).</summary>
    public decimal ConvertedQuantity { get; set; }
    public decimal? DiscountAmount { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? TaxPercent { get; set; }
    public string Description { get; set; } = string.Empty;
    public OrderDetails? OriginalOrderDetail { get; set; }
    public List<OrderUnitItem> AvailableUnits { get; set; } = new();

    /// <summary>Same as RowNumber.</summary>
    public long Row { get => RowNumber; set => RowNumber = value; }
    /// <summary>Same as ProductCode.</summary>
    public string? Code { get => ProductCode; set => ProductCode = value; }
    /// <summary>Same as UnitPrice.</summary>
    public decimal Price { get => UnitPrice; set => UnitPrice = value; }

    /// <summary>
    /// These are stored values that only the mapping method fills, and it leaves Cost and
    /// StockQuantity alone. Nothing recalculates them when Quantity or Price change.
    /// </summary>
    public decimal Cost { get; set; }
    public decimal Amount { get; set; }
    public decimal Discount { get; set; }
    public decimal AmountWithoutVat { get; set; }
    public decimal Vat { get; set; }
    public decimal? VatPercent { get; set; }
    public decimal AmountWithVat { get; set; }
    public decimal StockQuantity { get; set; }

    /// <summary>
    /// Fills the row from a stored order line and keeps the line as OriginalOrderDetail.
    /// </summary>
    public void UpdateFromOrderDetails(OrderDetails detail)
    {
        OriginalOrderDetail = detail;
        Id = detail.Id;
        OrderId = detail.OrderId;
        ProductId = detail.ProductId;
        // A missing Product or Unit keeps the current name instead of clearing it. ProductCode is
        // never changed here.
        ProductName = detail.Product?.Name ?? ProductName;
        UnitId = detail.UnitId;
        UnitName = detail.Unit?.Name ?? UnitName;
        MainUnitId = detail.MainUnitId;
        Quantity = detail.Quantity;
        UnitPrice = detail.UnitPrice;
        // The rate is CalculatedQuantity divided by Quantity, so 30 and 5 give 6. With a zero
        // quantity the previous rate stays.
        ConversionRate = detail.Quantity != 0 ? detail.CalculatedQuantity / detail.Quantity : ConversionRate;
        DiscountPercent = detail.DiscountPercent;
        DiscountAmount = detail.DiscountAmount;
        TaxPercent = detail.TaxPercent;
        Description = detail.Description ?? string.Empty;
        Amount = detail.Amount;
        Discount = detail.DiscountAmount ?? 0;
        // With no stored after-discount amount, this is Amount minus Discount, so 1000 and 150
        // give 850. It uses Discount, so it must stay after the line that sets it.
        AmountWithoutVat = detail.AfterDiscountAmount ?? (detail.Amount - Discount);
        Vat = detail.TaxAmount ?? 0;
        VatPercent = detail.TaxPercent;
        AmountWithVat = detail.TotalAmount;
        // Must come after Quantity and ConversionRate are set, so ConvertedQuantity uses the new
        // values, for example 5 x 6 = 30.
        UpdateFromOrderDetails();
    }

    /// <summary>
    /// Brings the main-unit quantity in step with Quantity and ConversionRate.
    /// </summary>
    public void UpdateFromOrderDetails()
    {
        ConvertedQuantity = Quantity * ConversionRate;
    }
}
