namespace Belvivex.Core.Constants;

/// <summary>Formats of the printed product cardex (PrintModule).</summary>
public static partial class AppConstants
{
    public const string PersianDateFormatMin = "yyyy/MM/dd HH:mm";
    public const string DateFormat24 = "yyyy/MM/dd HH:mm";
    public const string DefaultCurrency = "IRR";
}

/// <summary>Texts of the printed received cheque (PrintModule).</summary>
public static partial class AppConstants
{
    public const string Dash = "-";
    public const string CheckRecStatusStored = "در صندوق";
    public const string CheckRecStatusInCirculation = "در جریان وصول";
    public const string CheckRecStatusReturned = "برگشتی";
    public const string UnknownType = "نامشخص";
}
