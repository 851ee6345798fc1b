namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.EventsAndCustomer.cs; each entry returns its own name.
/// </summary>
internal static class NullTexts
{
    public const string NullString = nameof(NullString);
}
