namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.2.cs; each entry returns its own name.
/// </summary>
internal static class LanguageStrings
{
    public static string ErroR => nameof(ErroR);
    public static string DoYouWantToSaveChanges => nameof(DoYouWantToSaveChanges);
    public static string Confirmation => nameof(Confirmation);
    public static string DiscountPercent => nameof(DiscountPercent);
    public static string TaxPercent => nameof(TaxPercent);
}
