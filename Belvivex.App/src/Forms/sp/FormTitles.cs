namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleReturnInvoice.cs (form titles); each entry returns its own name.
/// </summary>
internal static class FormTitles
{
    public const string SpSalesReturnNew = nameof(SpSalesReturnNew);
    public const string SpSalesReturn = nameof(SpSalesReturn);
}
