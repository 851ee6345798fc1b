namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; each entry returns its own name.
/// </summary>
internal static class SharedTerms
{
    public static string Status => nameof(Status);
    public static string Person => nameof(Person);
    public static string Name => nameof(Name);
    public static string Id => nameof(Id);
    public static string DisplayMember => nameof(DisplayMember);
    public static string Value => nameof(Value);
    public static string Key => nameof(Key);
    public static string FloatAccountId => nameof(FloatAccountId);
    public static string TotalsAmount => nameof(TotalsAmount);
    public static string Discount => nameof(Discount);
    public static string AfterDiscount => nameof(AfterDiscount);
    public static string Tax => nameof(Tax);
    public static string RowNumber => nameof(RowNumber);
    public static string DocDate => nameof(DocDate);
    public static string InvoiceDue => nameof(InvoiceDue);
    public static string MonthTitle => nameof(MonthTitle);
    public static string DormantDays => nameof(DormantDays);
    public static string StatusTitle => nameof(StatusTitle);
    public static string ProvinceName => nameof(ProvinceName);
    public static string DocNo => nameof(DocNo);
    public static string InvoiceNo => nameof(InvoiceNo);
    public static string PersonCode => nameof(PersonCode);
    public static string PersonName => nameof(PersonName);
    public static string Export => nameof(Export);
    public static string WorkSheet => nameof(WorkSheet);
    public static string ViewChartTab => nameof(ViewChartTab);
}
