namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; each entry returns its own name.
/// </summary>
internal static class ReportTerms
{
    public static string AllStatuses => nameof(AllStatuses);
    public static string SelectYear => nameof(SelectYear);
    public static string LastSales => nameof(LastSales);
    public static string LastInvoiceId => nameof(LastInvoiceId);
    public static string PersonSalesTrend => nameof(PersonSalesTrend);
    public static string AllWarehouses => nameof(AllWarehouses);
    public static string AllProvinces => nameof(AllProvinces);
    public static string DormantThreshold15 => nameof(DormantThreshold15);
    public static string DormantThreshold30 => nameof(DormantThreshold30);
    public static string DormantThreshold45 => nameof(DormantThreshold45);
    public static string DormantThreshold60 => nameof(DormantThreshold60);
    public static string DormantThreshold90 => nameof(DormantThreshold90);
    public static string DormantThreshold120 => nameof(DormantThreshold120);
    public static string AllStatusesTitle => nameof(AllStatusesTitle);
    public static string DormantOnly => nameof(DormantOnly);
    public static string DormantOnlyTitle => nameof(DormantOnlyTitle);
    public static string ActiveOnly => nameof(ActiveOnly);
    public static string ActiveOnlyTitle => nameof(ActiveOnlyTitle);
    public static string PayablePrice => nameof(PayablePrice);
    public static string PersianYear => nameof(PersianYear);
    public static string NumberFormat => nameof(NumberFormat);
    public static string ColAlignRight => nameof(ColAlignRight);
    public static string Month => nameof(Month);
    public static string Dormant => nameof(Dormant);
    public static string Active => nameof(Active);
}
