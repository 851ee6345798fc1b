namespace Belvivex.App.Modules.ProductPickers.Forms;

/// <summary>
/// Texts shown by the loading overlay of the product pickers.
/// </summary>
internal static class LoadingType
{
    /// <summary>The overlay's usual text.</summary>
    public const string Default = "در حال بارگذاری ...";
}
