using PhoneNumbers;

namespace Belvivex.App.Utilities.Helpers;

/// <summary>
/// Shared entry point for phone number normalization + validation,
/// with a single default region.
/// </summary>
public static class PhoneNumberHelper
{
    /// <summary>
    /// Process-wide default used by every call that passes no region.
    /// </summary>
    private static string _defaultRegion = "IR";
    public static string DefaultRegion
    {
        get => _defaultRegion;
        set
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Region code cannot be empty.", nameof(value));
            }

            // Stored uppercased and accepted only when libphonenumber knows a calling code for it,
            // so DefaultRegion always maps to one.
            var normalized = value.Trim().ToUpperInvariant();
            if (PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(normalized) <= 0)
            {
                throw new ArgumentException("Region code is not supported.", nameof(value));
            }

            _defaultRegion = normalized;
        }
    }

    /// <summary>
    /// Normalize a number to E.164. Returns empty on invalid input.
    /// </summary>
    public static string NormalizeToE164(string? number, string? defaultCountryCode = null)
    {
        // defaultCountryCode accepts a region or a calling code through NormalizeRegionCode.
        // Unknown values fall back to DefaultRegion.
        return MobilePhoneNumberDisplayFormatter.TryNormalizeToE164(number, defaultCountryCode ?? DefaultRegion, out var e164)
            ? e164
            : string.Empty;
    }

    /// <summary>Tries to normalize a number to E.164.</summary>
    public static bool TryNormalizeToE164(string? number, out string e164, string? defaultCountryCode = null) =>
        MobilePhoneNumberDisplayFormatter.TryNormalizeToE164(number, defaultCountryCode ?? DefaultRegion, out e164);

    /// <summary>
    /// Returns whether the number is a valid number for the region.
    /// </summary>
    public static bool IsValidNumber(string? number, string? defaultCountryCode = null) =>
        MobilePhoneNumberDisplayFormatter.TryNormalizeToE164(number, defaultCountryCode ?? DefaultRegion, out _);
}
