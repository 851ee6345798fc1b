/*
 * Gives overdue-invoice column keys as const strings equal to their names, so DueDays is
 * "DueDays". DisplayTexts has a same-named header for every key here except PhoneNumber, where it
 * has Phone instead. It also has PartyCode and PartyName, which have no key here.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmOverdueInvoices.cs; each entry returns its own name.
/// </summary>
internal static class DbColumnNames
{
    public const string InvoiceId = nameof(InvoiceId);
    public const string PersonFloatAccountId = nameof(PersonFloatAccountId);
    public const string InvoiceAmount = nameof(InvoiceAmount);
    public const string RowNumber = nameof(RowNumber);
    public const string InvoiceNumber = nameof(InvoiceNumber);
    public const string InvoiceDate = nameof(InvoiceDate);
    public const string DaysToMaturity = nameof(DaysToMaturity);
    public const string MobileNumber = nameof(MobileNumber);
    public const string PhoneNumber = nameof(PhoneNumber);
    public const string RemainingAmount = nameof(RemainingAmount);
    public const string SettlementDeadline = nameof(SettlementDeadline);
    public const string DueDays = nameof(DueDays);
    public const string Description = nameof(Description);
}
