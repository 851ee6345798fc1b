namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmOverdueInvoices.cs; each entry returns its own name.
/// </summary>
internal static class DbColumnNames
{
    public static string InvoiceId => nameof(InvoiceId);
    public static string PersonFloatAccountId => nameof(PersonFloatAccountId);
    public static string InvoiceAmount => nameof(InvoiceAmount);
    public static string RowNumber => nameof(RowNumber);
    public static string InvoiceNumber => nameof(InvoiceNumber);
    public static string InvoiceDate => nameof(InvoiceDate);
    public static string DaysToMaturity => nameof(DaysToMaturity);
    public static string MobileNumber => nameof(MobileNumber);
    public static string PhoneNumber => nameof(PhoneNumber);
    public static string RemainingAmount => nameof(RemainingAmount);
    public static string SettlementDeadline => nameof(SettlementDeadline);
    public static string DueDays => nameof(DueDays);
    public static string Description => nameof(Description);
}
