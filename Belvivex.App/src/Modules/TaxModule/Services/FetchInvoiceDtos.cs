/*
 * Plain data holders for invoice fetching: one carries a fetched invoice's identifiers, dates,
 * amounts, detail count and a selection flag; the other names a source invoice by both its numeric
 * id and its Guid.
 */
using System;

namespace Belvivex.App.Modules.TaxModule.Services;

#region DTOs برای واکشی فاکتورها

/// <summary>
/// داده‌های فاکتور واکشی شده از مودیان دیگر
/// </summary>
public class FetchedInvoiceDto
{
    public long Id { get; set; }
    public Guid UniqueId { get; set; }
    public string DocNo { get; set; }
    public DateTime DocDate { get; set; }
    public string FDate { get; set; }
    public string CustomerName { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Nullable, so a fetched invoice may carry no tax amount while Amount and TotalAmount always
    /// hold a value.
    /// </summary>
    public decimal? TaxAmount { get; set; }
    public decimal TotalAmount { get; set; }
    public int DetailCount { get; set; }
    public string Description { get; set; }
    public bool IsSelected { get; set; }
}

/// <summary>
/// درخواست واکشی فاکتور
/// </summary>
public class FetchInvoiceRequestDto
{
    public long SourceInvoiceId { get; set; }
    /// <summary>
    /// Sent alongside SourceInvoiceId, so a request names the source invoice in two ways.
    /// </summary>
    public Guid SourceUniqueId { get; set; }
}

#endregion
