namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseInvoiceList.cs, FrmInvoiceSettlementPanel.Undo.cs; each entry returns its own name.
/// </summary>
internal static class FormActions
{
    public const string Delete = nameof(Delete);
    public const string Read = nameof(Read);
    public const string ToExcel = nameof(ToExcel);
    public const string ToChart = nameof(ToChart);
    public const string is_undo = nameof(is_undo);
}
