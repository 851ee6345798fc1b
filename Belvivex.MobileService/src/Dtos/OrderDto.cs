/*
 * Carries an order from a mobile client: a header naming company, branch, fiscal year, warehouse
 * and person float account, with optional description and maturity days, plus line items giving
 * product, unit, quantity and optional discount and tax.
 */
using System.Collections.Generic;

namespace Belvivex.MobileService.Dtos;

public class OrderDto
{
    public long CompanyId { get; set; }
    public long BranchId { get; set; }
    public long FiscalYearId { get; set; }
    public long WarehouseId { get; set; }
    public long PersonFloatAccountId { get; set; }
    public string? Description { get; set; }
    public int? MaturityDays { get; set; }
    /// <summary>
    /// Starts as an empty list, so it is never null unless a caller assigns null.
    /// </summary>
    public List<OrderDetailDto> Items { get; set; } = new List<OrderDetailDto>();
}

public class OrderDetailDto
{
    public long ProductId { get; set; }
    public long UnitId { get; set; }
    public decimal Quantity { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? DiscountAmount { get; set; }
    public decimal? TaxPercent { get; set; }
    public decimal? TaxAmount { get; set; }
    public string? Description { get; set; }
}
