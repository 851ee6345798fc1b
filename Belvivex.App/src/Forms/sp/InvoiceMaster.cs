/*
 * String keys for invoice header members. nameof makes each value equal to its identifier, so
 * renaming a constant changes its string as well. Code that compares these keys with member names
 * keeps matching only while both carry the same names.
 */
namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.Commands.cs; each entry returns its own name.
/// </summary>
internal static class InvoiceMaster
{
    public const string InvoiceDetails = nameof(InvoiceDetails);
    public const string DocDate = nameof(DocDate);
    public const string Description = nameof(Description);
    public const string DocNo = nameof(DocNo);
    public const string CustomField1 = nameof(CustomField1);
    public const string CustomField2 = nameof(CustomField2);
    public const string CustomField3 = nameof(CustomField3);
    public const string InsertedByNavigation = nameof(InsertedByNavigation);
    public const string UpdatedByNavigation = nameof(UpdatedByNavigation);
    public const string InsertServerDateTime = nameof(InsertServerDateTime);
    public const string UpdateServerDateTime = nameof(UpdateServerDateTime);
    public const string UpdateVersion = nameof(UpdateVersion);
    public const string Id = nameof(Id);
}
