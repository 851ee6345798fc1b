namespace Belvivex.Core.Common.Constants;

/// <summary>
/// Date and time format strings.
/// </summary>
public static class Formats
{
    /// <summary>Hours and minutes, 24-hour clock, e.g. 14:05.</summary>
    public const string SHORT_TIME = "HH:mm";
}
