/*
 * Filter criteria for the tax invoice list. The toolbar's single-value properties act as fallbacks
 * for the service's list and date criteria: each of those getters returns an explicitly set value
 * if there is one, and otherwise derives its value from the matching single property.
 */
namespace Belvivex.App.Modules.TaxModule.Configs;

public class TaxInvoiceFilterDto
{
    public int? SendStatusId { get; set; }
    public string? ApprovalStatus { get; set; }
    public bool? IsRevoked { get; set; }
    public string? FromDate { get; set; }
    public string? ToDate { get; set; }
    public string? SearchText { get; set; } // برای جستجوی آزاد در مشتری و خریدار
    /// <summary>
    /// Nullable, but starts as true when the filter is created.
    /// </summary>
    public bool? ShowLatestVersionOnly { get; set; } = true; // پیش\u200Cفرض: فقط آخرین نسخه

    // Criteria of TaxInvoiceService.GetFilteredInvoicesAsync: an unset criterion does not filter.
    // The single choices above (list toolbar) stand for the service's criteria of the same meaning.
    private string? _dateFrom, _dateTo;
    private List<int>? _sendStatuses;
    private List<string>? _approvalStatuses;
    private bool? _excludeRevoked;
    /// <summary>
    /// An explicitly set value takes priority over FromDate, and a blank result becomes null. An
    /// explicitly set whitespace value therefore hides FromDate: with _dateFrom " " and FromDate
    /// set, the getter returns null.
    /// </summary>
    public string? DateFrom { get => string.IsNullOrWhiteSpace(_dateFrom ?? FromDate) ? null : _dateFrom ?? FromDate; set => _dateFrom = value; }
    public string? DateTo { get => string.IsNullOrWhiteSpace(_dateTo ?? ToDate) ? null : _dateTo ?? ToDate; set => _dateTo = value; }
    public string? TaxId { get; set; }
    public string? IrTaxId { get; set; }
    public List<int>? InvoicePatterns { get; set; }
    public List<int>? InvoiceTypes { get; set; }
    public List<int>? InvoiceSubjects { get; set; }
    public List<int>? SettlementTypes { get; set; }
    public List<int>? BuyerTypes { get; set; }
    /// <summary>
    /// With no explicit list, SendStatusId 3 yields a new list [3] on every read, and no id yields
    /// null. Changes to the returned list are not kept.
    /// </summary>
    public List<int>? SendStatuses { get => _sendStatuses ?? (SendStatusId.HasValue ? new List<int> { SendStatusId.Value } : null); set => _sendStatuses = value; }
    public List<string>? ApprovalStatuses { get => _approvalStatuses ?? (ApprovalStatus != null ? new List<string> { ApprovalStatus } : null); set => _approvalStatuses = value; }
    public List<string>? BuyerIds { get; set; }
    /// <summary>
    /// Unless set explicitly, revoked invoices are excluded whenever IsRevoked is null or false,
    /// and included only when IsRevoked is true.
    /// </summary>
    public bool ExcludeRevoked { get => _excludeRevoked ?? IsRevoked != true; set => _excludeRevoked = value; }
    public bool ExcludeZeroSendStatus { get; set; }
}
