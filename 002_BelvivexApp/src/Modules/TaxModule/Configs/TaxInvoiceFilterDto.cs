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
    /// Nullable but starts as true, so a new filter shows only the latest version unless changed.
    /// </summary>
    public bool? ShowLatestVersionOnly { get; set; } = true; // پیش\u200Cفرض: فقط آخرین نسخه
}
