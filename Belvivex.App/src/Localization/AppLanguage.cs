namespace Belvivex.App.Localization;

/// <summary>
/// Text lookups of the forms: a form's text set and keyed texts. Each lookup returns its own key.
/// </summary>
public static partial class AppLanguage
{
    /// <summary>The text set of a form (for example "sp.FrmPurchaseInvoice"), named by its key.</summary>
    public static string GetForm(string formKey) => formKey;

    /// <summary>The text of a key; with no text table loaded this is the fallback text given.</summary>
    public static string I18n(string key, string fallback) => fallback;
}
