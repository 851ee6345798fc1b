/*
 * Turns phone numbers into display text and E.164 strings, using libphonenumber. PhoneNumberCommon
 * turns a region code or a dialing code into a supported region, falling back to
 * PhoneNumberHelper.DefaultRegion. MobilePhoneNumberDisplayFormatter parses each number against
 * that region. A number in the default region's country is shown in national format, and any other
 * number in international format. Input that holds several numbers is split, formatted piece by
 * piece and joined with " - ". MobileNumberFormatter and PhoneNumberFormatter are thin public
 * wrappers that supply the default region when none is given.
 */
using System.Globalization;
using PhoneNumbers;

namespace Belvivex.App.Utilities.Helpers;

/// <summary>
/// تبدیل کد کشور یا کد منطقه به کد منطقهٔ معتبر.
/// </summary>
internal static class PhoneNumberCommon
{
    /// <summary>
    /// Accepts either a two-letter region or a dialing code. "ir" becomes "IR" if the library knows
    /// it, and "+98" or "0098" becomes the region for country code 98. Anything unknown yields
    /// DefaultRegion.
    /// </summary>
    internal static string NormalizeRegionCode(string? countryCodeOrRegion)
    {
        if (string.IsNullOrWhiteSpace(countryCodeOrRegion))
        {
            return Belvivex.App.Utilities.Helpers.PhoneNumberHelper.DefaultRegion;
        }

        var code = countryCodeOrRegion.Trim().ToUpperInvariant();
        if (code.Length == 2 && code.All(char.IsLetter))
        {
            return PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(code) > 0
                ? code
                : Belvivex.App.Utilities.Helpers.PhoneNumberHelper.DefaultRegion;
        }

        // char.IsDigit also accepts non-Latin decimal digits, so they survive the filter and are
        // converted afterwards.
        var digits = PhoneNumberInternationalHelper.ToEnglishDigits(new string(code.Where(char.IsDigit).ToArray()));
        if (digits.StartsWith("00", StringComparison.Ordinal))
        {
            digits = digits[2..];
        }

        // NumberStyles.None accepts digits only. Empty or overflowing input fails here and falls
        // through to the default.
        if (int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out var countryCodeInt))
        {
            var region = PhoneNumberUtil.GetInstance().GetRegionCodeForCountryCode(countryCodeInt);
            // The library returns "ZZ" for an unknown code and "001" for non-geographic codes;
            // neither is usable as a default region.
            if (!string.IsNullOrWhiteSpace(region) && region != "ZZ" && region != "001") { return region; }
        }

        return Belvivex.App.Utilities.Helpers.PhoneNumberHelper.DefaultRegion;
    }
}

/// <summary>
/// فرمت خوانا برای نمایش شماره تلفن؛ چند شمارهٔ جداشده را هم جداگانه فرمت می‌کند.
/// </summary>
internal static class MobilePhoneNumberDisplayFormatter
{
    private static readonly PhoneNumberUtil Phone = PhoneNumberUtil.GetInstance();
    /// <summary>
    /// '-' is a separator here, but LooksLikeMultipleNumbers decides whether splitting happens at
    /// all.
    /// </summary>
    private static readonly char[] MultiNumberSeparators = ['-', ',', '/', ';', '؛', '،', '\n', '\r', '|', '\t'];

    public static string Format(string? number, string defaultRegion)
    {
        if (string.IsNullOrWhiteSpace(number))
        {
            return string.Empty;
        }

        var trimmed = number.Trim();
        if (LooksLikeMultipleNumbers(trimmed))
        {
            // Each piece is formatted alone; pieces that normalize to empty are dropped before
            // joining.
            var parts = trimmed.Split(MultiNumberSeparators, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0);
            return string.Join(" - ", parts.Select(p => Normalize(p, defaultRegion)).Where(p => p.Length > 0));
        }

        return Normalize(trimmed, defaultRegion);
    }

    /// <summary>
    /// Succeeds when the library can parse the text and IsPossibleNumber accepts it, which is a
    /// looser check than IsValidNumber.
    /// </summary>
    public static bool TryParsePossibleNumber(string? number, string defaultRegion, out PhoneNumber? validatedNumber)
    {
        validatedNumber = null;
        if (string.IsNullOrWhiteSpace(number))
        {
            return false;
        }

        var trimmed = PhoneNumberInternationalHelper.ToEnglishDigits(number.Trim());
        if (trimmed.StartsWith("00", StringComparison.Ordinal))
        {
            // A leading "00" is rewritten as "+" so the library reads the country code from the
            // number itself.
            trimmed = "+" + trimmed[2..];
        }

        // A null region tells Parse to take the country from the "+" prefix.
        var defaultCountry = trimmed.StartsWith("+", StringComparison.Ordinal)
            ? null
            : PhoneNumberCommon.NormalizeRegionCode(defaultRegion);

        try
        {
            var parsed = Phone.Parse(trimmed, defaultCountry);
            if (!Phone.IsPossibleNumber(parsed))
            {
                return false;
            }

            validatedNumber = parsed;
            return true;
        }
        catch (NumberParseException)
        {
            return false;
        }
    }

    /// <summary>
    /// e164 is assigned inside the condition, so it holds a value only when parsing, possibility
    /// and validity all pass; otherwise it stays empty.
    /// </summary>
    public static bool TryNormalizeToE164(string? number, string defaultRegion, out string e164)
    {
        e164 = string.Empty;
        return TryParsePossibleNumber(number, defaultRegion, out var pn)
               && pn is not null
               && Phone.IsValidNumber(pn)
               && !string.IsNullOrWhiteSpace(e164 = Phone.Format(pn, PhoneNumberFormat.E164));
    }

    private static string Normalize(string? number, string defaultRegion)
    {
        if (string.IsNullOrWhiteSpace(number))
        {
            return string.Empty;
        }

        var trimmed = PhoneNumberInternationalHelper.ToEnglishDigits(number.Trim());
        // Checked before the "00" rewrite below, so both prefix styles count as international.
        var hasIddPrefix = trimmed.StartsWith("+", StringComparison.Ordinal)
                             || trimmed.StartsWith("00", StringComparison.Ordinal);
        if (trimmed.StartsWith("00", StringComparison.Ordinal))
        {
            trimmed = "+" + trimmed[2..];
        }

        // Without an international prefix, parsing uses the normalized default region.
        var defaultCountry = hasIddPrefix ? null : PhoneNumberCommon.NormalizeRegionCode(defaultRegion);

        try
        {
            var parsed = Phone.Parse(trimmed, defaultCountry);
            if (!Phone.IsPossibleNumber(parsed))
            {
                // Unparseable or impossible numbers are shown as the trimmed input with digits
                // converted, not dropped.
                return PhoneNumberInternationalHelper.ToEnglishDigits(number.Trim());
            }

            // Recomputed because defaultCountry is null for prefixed input. Example: with default
            // region IR, "+98…" has the same country code and is shown in NATIONAL format, while
            // "+44…" is shown in INTERNATIONAL format.
            var localCountry = PhoneNumberCommon.NormalizeRegionCode(defaultRegion);
            var defaultCountryCode = Phone.GetCountryCodeForRegion(localCountry);
            var format = parsed.CountryCode == defaultCountryCode
                ? PhoneNumberFormat.NATIONAL : PhoneNumberFormat.INTERNATIONAL;
            return Phone.Format(parsed, format);
        }
        catch (NumberParseException)
        {
            return PhoneNumberInternationalHelper.ToEnglishDigits(number.Trim());
        }
    }

    /// <summary>
    /// Splitting only counts when at least two pieces carry 7 or more digits each. "0912-345-6789"
    /// has pieces of 4, 3 and 4 digits, so it stays one number. Two full numbers joined by "/" are
    /// treated as multiple.
    /// </summary>
    private static bool LooksLikeMultipleNumbers(string s) =>
        s.Split(MultiNumberSeparators, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0)
         .Count(x => x.Count(char.IsDigit) >= 7) >= 2;
}

/// <summary>
/// Formats mobile phone numbers for display using libphonenumber (PhoneNumbers).
/// </summary>
public static class MobileNumberFormatter
{
    public static string Format(string? number) =>
        MobilePhoneNumberDisplayFormatter.Format(number, PhoneNumberHelper.DefaultRegion);

    /// <summary>
    /// A null region falls back to PhoneNumberHelper.DefaultRegion, the same as the one-argument
    /// overload.
    /// </summary>
    public static string Format(string number, string? defaultRegion) =>
        MobilePhoneNumberDisplayFormatter.Format(number, defaultRegion ?? PhoneNumberHelper.DefaultRegion);
}

/// <summary>
/// Formats phone numbers for display using libphonenumber (PhoneNumbers).
/// </summary>
public static class PhoneNumberFormatter
{
    public static string Format(string? number) =>
        MobilePhoneNumberDisplayFormatter.Format(number, PhoneNumberHelper.DefaultRegion);

    public static string Format(string? number, string? defaultRegion) =>
        MobilePhoneNumberDisplayFormatter.Format(number, defaultRegion ?? PhoneNumberHelper.DefaultRegion);
}
