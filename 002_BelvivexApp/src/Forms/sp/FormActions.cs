namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseInvoiceList.cs, FrmInvoiceSettlementPanel.7.cs; each entry returns its own name.
/// </summary>
internal static class FormActions
{
    public static string Delete => nameof(Delete);
    public static string Read => nameof(Read);
    public static string ToExcel => nameof(ToExcel);
    public static string ToChart => nameof(ToChart);
    public static string is_undo => nameof(is_undo);
}
