/*
 * Holds fixed Persian header text rather than nameof values, so these strings never equal the
 * DbColumnNames keys of the same name and must be paired by member, not by value. Editing a header
 * changes only what users see, and the matching key stays as it is.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Column headers of FrmOverdueInvoices.
/// </summary>
internal static class DisplayTexts
{
    public const string InvoiceId = "شناسه فاکتور";
    public const string PersonFloatAccountId = "شناسه طرف حساب";
    public const string RowNumber = "ردیف";
    public const string InvoiceNumber = "شماره فاکتور";
    public const string InvoiceDate = "تاریخ فاکتور";
    public const string DaysToMaturity = "روز از صدور";
    public const string PartyCode = "کد طرف حساب";
    public const string PartyName = "نام طرف حساب";
    public const string MobileNumber = "موبایل";
    public const string Phone = "تلفن";
    public const string InvoiceAmount = "مبلغ فاکتور";
    public const string RemainingAmount = "مانده";
    public const string SettlementDeadline = "مهلت تسویه";
    public const string DueDays = "روز تاخیر";
    public const string Description = "توضیحات";
}
