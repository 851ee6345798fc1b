namespace Belvivex.Core.Constants;

public static partial class AppConstants
{
    // Settings, calendar and CRM forms (ops).
    /// <summary>Caption of the settings message boxes.</summary>
    public const string GlobalTitle = "Belvivex";
}
