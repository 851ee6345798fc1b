namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name.
/// </summary>
internal static class AppStrings
{
    public static string NewInvoice => nameof(NewInvoice);
    public static string EditInvoice => nameof(EditInvoice);
    public static string Loading => nameof(Loading);
    public static string Error => nameof(Error);
}
