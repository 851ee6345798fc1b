namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.4.cs; each entry returns its own name.
/// </summary>
internal static class InvoiceMaster
{
    public static string InvoiceDetails => nameof(InvoiceDetails);
    public static string DocDate => nameof(DocDate);
    public static string Description => nameof(Description);
    public static string DocNo => nameof(DocNo);
    public static string CustomField1 => nameof(CustomField1);
    public static string CustomField2 => nameof(CustomField2);
    public static string CustomField3 => nameof(CustomField3);
    public static string InsertedByNavigation => nameof(InsertedByNavigation);
    public static string UpdatedByNavigation => nameof(UpdatedByNavigation);
    public static string InsertServerDateTime => nameof(InsertServerDateTime);
    public static string UpdateServerDateTime => nameof(UpdateServerDateTime);
    public static string UpdateVersion => nameof(UpdateVersion);
    public static string Id => nameof(Id);
}
