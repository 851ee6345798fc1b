namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Text table of FrmTaxInvoiceView.cs; each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static class AppConstApiKey
{
    public const string DisplayMember = "Name";
    public const string Empty = "";
    public const string ErrorMessage = nameof(ErrorMessage);
    public const string ErrorTitle = nameof(ErrorTitle);
    public const string FontName = "Tahoma";
    public const string Null = "-";
    public const string ValueMember = "Value";
}
