namespace Belvivex.Core.Constants;

/// <summary>Formats of the printed product cardex (PrintModule).</summary>
public static partial class AppConstants
{
    public const string PersianDateFormatMin = "yyyy/MM/dd HH:mm";
    public const string DateFormat24 = "yyyy/MM/dd HH:mm";
    public const string DefaultCurrency = "IRR";
}
