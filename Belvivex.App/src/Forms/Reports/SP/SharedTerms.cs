/*
 * Constants shared by the last-sale-per-customer report. Most are nameof keys that equal their
 * identifiers and serve as member or column names, while Status, InvoiceDue and InvoiceNo hold
 * Persian header texts. Value and Key equal the property names of KeyValuePair.
 */
namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; member and column names keep their own names, texts are Persian.
/// </summary>
internal static class SharedTerms
{
    public const string Status = "وضعیت";
    public const string Person = nameof(Person);
    public const string Name = nameof(Name);
    public const string Id = nameof(Id);
    public const string DisplayMember = nameof(DisplayMember);
    public const string Value = nameof(Value);
    public const string Key = nameof(Key);
    public const string FloatAccountId = nameof(FloatAccountId);
    public const string TotalsAmount = nameof(TotalsAmount);
    public const string Discount = nameof(Discount);
    public const string AfterDiscount = nameof(AfterDiscount);
    public const string Tax = nameof(Tax);
    public const string RowNumber = nameof(RowNumber);
    public const string DocDate = nameof(DocDate);
    /// <summary>
    /// InvoiceDue and InvoiceNo break the nameof pattern of their neighbours and hold Persian
    /// captions, so their text differs from the member name.
    /// </summary>
    public const string InvoiceDue = "تاریخ فاکتور";
    public const string MonthTitle = nameof(MonthTitle);
    public const string DormantDays = nameof(DormantDays);
    public const string StatusTitle = nameof(StatusTitle);
    public const string ProvinceName = nameof(ProvinceName);
    public const string DocNo = nameof(DocNo);
    public const string InvoiceNo = "شماره فاکتور";
    public const string PersonCode = nameof(PersonCode);
    public const string PersonName = nameof(PersonName);
    public const string Export = nameof(Export);
    public const string WorkSheet = nameof(WorkSheet);
    public const string ViewChartTab = nameof(ViewChartTab);
}
