namespace Belvivex.App;

/// <summary>Permission keys of the tax forms; each key is its own name.</summary>
internal static partial class AppPermissions
{
    public const string Module_Tax_Operations_Save = nameof(Module_Tax_Operations_Save);
    public const string TaxInvoiceCorrect = nameof(TaxInvoiceCorrect);
}
