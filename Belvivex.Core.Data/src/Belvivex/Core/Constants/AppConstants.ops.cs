namespace Belvivex.Core.Constants;

public static partial class AppConstants
{
    // Settings, calendar and CRM forms (ops).
    /// <summary>Caption of the settings message boxes.</summary>
    public const string GlobalTitle = "Belvivex";

    /// <summary>Value used for a missing text (a person not found gives empty name and numbers).</summary>
    public const string EmptyStringValue = "";
    /// <summary>Prefix of a mobile number in a contact line ("📱 0912... | ☎ 021...").</summary>
    public const string CallStatusMobile = "📱 ";
    /// <summary>Prefix of a phone number in a contact line.</summary>
    public const string CallStatusPhone = "☎ ";
    /// <summary>Left-to-right mark around a number shown inside right-to-left text, so its digits keep their order.</summary>
    public const string NumberCloseSymbol = "\u200E";
    /// <summary>Separator between the parts of a contact line.</summary>
    public const string ContactInfoDelimiter = " | ";
    /// <summary>Title of the year choice (worksheet list).</summary>
    public const string SelectYearFormTitle = "انتخاب سال";
}
