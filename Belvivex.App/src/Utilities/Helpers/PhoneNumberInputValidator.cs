/*
 * Restricts text boxes to phone-style input: digits, one leading '+' and a fixed set of
 * separators, with a cap on the number of digits. EnableMobileInput records each box in a weak
 * table so it is wired once, then attaches key and paste handlers that close over the box and the
 * cap. Typed keys are filtered in KeyPress. Pasted text is intercepted in KeyDown, cleaned by
 * SanitizeInternationalPhone against the remaining digit budget and inserted with
 * InsertTextAtCaret. PhoneInputValidator is an alias with the same behaviour.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers;

public static class MobileInputValidator
{
    /// <summary>
    /// Used as an attached set: only a key's presence matters, and the marker value is never read.
    /// </summary>
    private static readonly ConditionalWeakTable<TextBox, object> States = new();
    private static readonly object AttachedMarker = new();

    /// <summary>
    /// Restricts a text box to phone input: an optional leading plus, up to
    /// <paramref name="maxTotalDigits"/> digits, and common phone separators.
    /// </summary>
    public static void EnableMobileInput(TextBox textBox, int maxTotalDigits = 22)
    {
        // A null box is ignored. A repeat call is a no-op, so the cap from the first call stays in
        // force.
        if (textBox is null || States.TryGetValue(textBox, out _))
        {
            return;
        }

        if (maxTotalDigits < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(maxTotalDigits));
        }

        States.Add(textBox, AttachedMarker);

        textBox.KeyPress += OnKeyPress;
        textBox.KeyDown += OnKeyDown;
        textBox.Disposed += OnDisposed;

        void OnKeyPress(object? sender, KeyPressEventArgs e)
        {
            // Control characters such as backspace pass untouched.
            if (char.IsControl(e.KeyChar))
            {
                return;
            }

            if (char.IsDigit(e.KeyChar))
            {
                // CountDigits leaves out selected digits, since the keystroke replaces them.
                // Example: with 22 digits, 2 of them selected, and a cap of 22, the count is 20
                // and the digit is accepted.
                if (CountDigits(textBox) >= maxTotalDigits)
                {
                    e.Handled = true;
                }
                return;
            }

            if (e.KeyChar == '+')
            {
                var removesExistingPlus = textBox.SelectedText.Contains('+');
                var hasExistingPlus = textBox.Text.Contains('+') && !removesExistingPlus;
                // '+' is allowed only at the start, and only if no other plus remains outside the
                // selection.
                if (textBox.SelectionStart != 0 || hasExistingPlus)
                {
                    e.Handled = true;
                }
                return;
            }

            if (Array.IndexOf(InternationalAllowedSeparators, e.KeyChar) < 0)
            {
                e.Handled = true;
            }
        }

        // Pasted text never reaches KeyPress, so paste shortcuts are caught here.
        void OnKeyDown(object? sender, KeyEventArgs e)
        {
            var pasteRequested = (e.Control && e.KeyCode == Keys.V)
                                 || (e.Shift && e.KeyCode == Keys.Insert);
            if (!pasteRequested)
            {
                return;
            }

            var clipboardText = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
            var sanitized = SanitizeInternationalPhone(
                clipboardText, Math.Max(0, maxTotalDigits - CountDigits(textBox)));
            if (textBox.Text.Contains('+') && !textBox.SelectedText.Contains('+'))
            {
                sanitized = sanitized.Replace("+", string.Empty);
            }

            // Clean clipboard text goes through the normal paste. Otherwise the keystroke is
            // suppressed and only the cleaned text is inserted.
            if (!string.Equals(sanitized, clipboardText, StringComparison.Ordinal))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                InsertTextAtCaret(textBox, sanitized);
            }
        }

        void OnDisposed(object? sender, EventArgs e) => States.Remove(textBox);
    }

    /// <summary>
    /// Digits inside the selection are subtracted because typing or pasting replaces them.
    /// </summary>
    internal static int CountDigits(TextBox b) => b.Text.Count(char.IsDigit) - b.SelectedText.Count(char.IsDigit);

    /// <summary>
    /// Keeps digits up to maxDigits, a '+' only as the very first character, and separators only
    /// after the first digit. Example: "+98 (912) 123-4567" becomes "+98 912 123-4567". Everything
    /// after the digit cap is reached is dropped.
    /// </summary>
    internal static string SanitizeInternationalPhone(string? value, int maxDigits)
    {
        if (string.IsNullOrEmpty(value) || maxDigits <= 0) return string.Empty;
        var normalized = PhoneNumberInternationalHelper.ToEnglishDigits(value.Trim());
        var result = new System.Text.StringBuilder();
        var digitCount = 0;
        var allowPlusPrefix = true;
        foreach (var c in normalized)
        {
            if (char.IsDigit(c))
            {
                if (digitCount >= maxDigits) break;
                result.Append(c);
                digitCount++;
                allowPlusPrefix = false;
            }
            else if (c == '+' && allowPlusPrefix && result.Length == 0)
            {
                result.Append('+');
                allowPlusPrefix = false;
            }
            else if (Array.IndexOf(InternationalAllowedSeparators, c) >= 0 && digitCount > 0)
            {
                result.Append(c);
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Replaces the selection and puts the caret right after the inserted text, clamped to the text
    /// length.
    /// </summary>
    internal static void InsertTextAtCaret(TextBox b, string text)
    {
        var oldSelectionStart = b.SelectionStart;
        b.SelectedText = text;
        b.SelectionStart = Math.Min(oldSelectionStart + text.Length, b.Text.Length);
    }

    /// <summary>
    /// Unlike the display formatter's list, this one includes a space.
    /// </summary>
    private static readonly char[] InternationalAllowedSeparators = ['-', ',', '/', ' ', ';', '؛', '،'];
}

/// <summary>
/// Phone input alias of <see cref="MobileInputValidator"/>.
/// </summary>
public static class PhoneInputValidator
{
    public static void EnablePhoneInput(TextBox textBox, int maxTotalDigits = 22)
    {
        MobileInputValidator.EnableMobileInput(textBox, maxTotalDigits);
    }
}
