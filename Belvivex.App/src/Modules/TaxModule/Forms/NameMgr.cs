namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Text table of FrmTaxInvoiceList.Actions.cs; each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static class NameMgr
{
    public static string ConfirmQuestion() => nameof(ConfirmQuestion);
    public static string ConfirmTitle() => nameof(ConfirmTitle);
    public static string EditInvoice() => nameof(EditInvoice);
    public static string LattReocrd() => nameof(LattReocrd);
    public static string SelectType() => nameof(SelectType);
    public static string ShowItem() => nameof(ShowItem);
    public static string ShowSection() => nameof(ShowSection);
    public static string Warning() => nameof(Warning);
    public static string view() => nameof(view);
}
