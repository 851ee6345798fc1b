namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// Text table of FrmTaxInvoiceCorrection.cs; each entry returns its own name, except format strings, font and
/// binding member names and the inquiry status codes, which hold the value their use needs.
/// </summary>
internal static class TaxFormat
{
    public const string Number = "#,0";
}
