namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmSettlementAllocationManager.cs; each entry returns its own name.
/// </summary>
internal static class AppCommonMessages
{
    public static string MenuSeparator => nameof(MenuSeparator);
    public static string UnknownPerson => nameof(UnknownPerson);
    public static string DocNo => nameof(DocNo);
    public static string DocDate => nameof(DocDate);
    public static string PersonFloatAccountName => nameof(PersonFloatAccountName);
    public static string Amount => nameof(Amount);
    public static string ReadOnlyCurrency => nameof(ReadOnlyCurrency);
    public static string PaidAmount => nameof(PaidAmount);
    public static string RemainingAmount => nameof(RemainingAmount);
    public static string SettlementStatusName => nameof(SettlementStatusName);
    public static string SettlementStatus => nameof(SettlementStatus);
}
