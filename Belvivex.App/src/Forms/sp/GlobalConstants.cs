namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.HeaderAndItems.cs; each entry returns its own name.
/// </summary>
internal static class GlobalConstants
{
    public const string UnknownKey = nameof(UnknownKey);
}
