namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>Font family of the tax forms' grids.</summary>
internal static class TaxFontHelper
{
    public const string AppFont = "Tahoma";
}
