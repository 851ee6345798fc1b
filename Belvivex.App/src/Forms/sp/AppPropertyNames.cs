namespace Belvivex.App.Forms.sp;

/// <summary>
/// Property names FrmPurchaseReturnInvoice.cs reads by reflection.
/// </summary>
internal static class AppPropertyNames
{
    public const string DoubleBuffered = nameof(DoubleBuffered);
}
