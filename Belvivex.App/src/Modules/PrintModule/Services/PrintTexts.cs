namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>Texts the report data puts in place of missing values.</summary>
    public static class AppStrings
    {
        public const string NotAvailable = "نامشخص";
        public const string Currency = "ریال";
    }

    /// <summary>Direction and status marks used in printed fields.</summary>
    public static class PersianMarkerHelper
    {
        /// <summary>Left-to-right mark: keeps phone numbers in order inside right-to-left text.</summary>
        public const string LtrMarker = "\u200E";
        public const string EmptyStatus = "-";
        public const string CheckMarker = "✓";
        public const string ZeroMarker = "✗";
        public const string TimeFormat = "HH:mm:ss";
    }

    public static class AppSymbol
    {
        /// <summary>Left-to-right mark put around numbers.</summary>
        public const string NumberLtr = "\u200E";
    }

    public static class CharFixStringHelper
    {
        /// <summary>Turns Persian and Arabic digits of a phone number into Latin digits.</summary>
        public static string FixIranMobileNumberCharSet(string? number)
        {
            if (string.IsNullOrEmpty(number)) return number ?? string.Empty;
            var chars = number!.ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                if (chars[i] >= '\u06F0' && chars[i] <= '\u06F9') chars[i] = (char)('0' + (chars[i] - '\u06F0'));
                else if (chars[i] >= '\u0660' && chars[i] <= '\u0669') chars[i] = (char)('0' + (chars[i] - '\u0660'));
            }
            return new string(chars);
        }
    }

    public static class OtherEnums
    {
        /// <summary>Kinds of settlement rows of a maturity calculation (InvoiceMaturityDetails.SourceTypeId).</summary>
        public enum SettlementTypes : byte
        {
            Cash = 1,
            BankDeposit = 2,
            Pos = 3,
            Check = 4
        }
    }

    /// <summary>Marks put around numbers and between date and time on the cheque print.</summary>
    public static class HashConstants
    {
        public const string CenterDotHashChar = "\u200E";
        public const string AtSymbol = " - ";
    }

    /// <summary>Date formats of the cheque print.</summary>
    public static class AppReportRoutes
    {
        public const string FormatPatern = "yyyy/MM/dd HH:mm";
        public const string RoutesFormatDate = "HH:mm";
    }

    public static class AppPrintConstants
    {
        public const string ChequeHeader = "چک دریافتی";
    }

    /// <summary>Issued, in collection, returned: not the cheque type that CheckRecs.CheckTypeId holds (AppEnums.CheckType, which the cheque print names).</summary>
    public enum CheckTypeEnum
    {
        Sader = 1,
        Voshol = 2,
        Bargashti = 3
    }
}
