using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Modules.TaxModule.Configs;

/// <summary>Amount boxes of the tax forms: three-digit grouping through NumberGroupings.</summary>
public static class TextBoxNumberExtensions
{
    public static void Enable(this TextBox textBox) => NumberGroupings.Enable(textBox);
    public static double GetValue(this TextBox textBox) => NumberGroupings.GetValue(textBox);
    public static void SetValue(this TextBox textBox, double value) => NumberGroupings.SetValue(textBox, value);
}
