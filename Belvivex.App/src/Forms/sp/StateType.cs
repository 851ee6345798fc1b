namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseInvoice.cs; each entry returns its own name.
/// </summary>
internal static class StateType
{
    public const string aNM = nameof(aNM);
}
