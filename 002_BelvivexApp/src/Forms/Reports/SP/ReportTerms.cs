namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; each entry returns its own name.
/// </summary>
internal static class ReportTerms
{
    public const string AllStatuses = nameof(AllStatuses);
    public const string SelectYear = nameof(SelectYear);
    public const string LastSales = nameof(LastSales);
    public const string LastInvoiceId = nameof(LastInvoiceId);
    public const string PersonSalesTrend = nameof(PersonSalesTrend);
    public const string AllWarehouses = nameof(AllWarehouses);
    public const string AllProvinces = nameof(AllProvinces);
    public const string DormantThreshold15 = nameof(DormantThreshold15);
    public const string DormantThreshold30 = nameof(DormantThreshold30);
    public const string DormantThreshold45 = nameof(DormantThreshold45);
    public const string DormantThreshold60 = nameof(DormantThreshold60);
    public const string DormantThreshold90 = nameof(DormantThreshold90);
    public const string DormantThreshold120 = nameof(DormantThreshold120);
    public const string AllStatusesTitle = nameof(AllStatusesTitle);
    public const string DormantOnly = nameof(DormantOnly);
    public const string DormantOnlyTitle = nameof(DormantOnlyTitle);
    public const string ActiveOnly = nameof(ActiveOnly);
    public const string ActiveOnlyTitle = nameof(ActiveOnlyTitle);
    public const string PayablePrice = nameof(PayablePrice);
    public const string PersianYear = nameof(PersianYear);
    public const string NumberFormat = nameof(NumberFormat);
    public const string ColAlignRight = nameof(ColAlignRight);
    public const string Month = nameof(Month);
    public const string Dormant = nameof(Dormant);
    public const string Active = nameof(Active);
}
