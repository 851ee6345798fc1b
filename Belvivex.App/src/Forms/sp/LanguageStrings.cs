namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmPurchaseReturnInvoice.Events.cs; each entry returns its own name.
/// </summary>
internal static class LanguageStrings
{
    public const string ErroR = nameof(ErroR);
    public const string DoYouWantToSaveChanges = nameof(DoYouWantToSaveChanges);
    public const string Confirmation = nameof(Confirmation);
    public const string DiscountPercent = nameof(DiscountPercent);
    public const string TaxPercent = nameof(TaxPercent);
}
