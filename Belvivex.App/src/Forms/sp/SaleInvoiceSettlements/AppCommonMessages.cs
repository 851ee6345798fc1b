/*
 * Holds compile-time string constants, each equal to its own name, so they fit switch labels and
 * attribute arguments and are copied into callers at build time.
 */
namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

/// <summary>
/// Text table of FrmSettlementAllocationManager.cs; each entry returns its own name.
/// </summary>
internal static class AppCommonMessages
{
    public const string MenuSeparator = nameof(MenuSeparator);
    public const string UnknownPerson = nameof(UnknownPerson);
    public const string DocNo = nameof(DocNo);
    public const string DocDate = nameof(DocDate);
    public const string PersonFloatAccountName = nameof(PersonFloatAccountName);
    public const string Amount = nameof(Amount);
    /// <summary>
    /// Not a name but the standard numeric format "N0", which uses group separators and no
    /// decimals, so 1234567.8 formats as 1,234,568 under the invariant culture.
    /// </summary>
    public const string ReadOnlyCurrency = "N0";
    public const string PaidAmount = nameof(PaidAmount);
    public const string RemainingAmount = nameof(RemainingAmount);
    public const string SettlementStatusName = nameof(SettlementStatusName);
    public const string SettlementStatus = nameof(SettlementStatus);
}
