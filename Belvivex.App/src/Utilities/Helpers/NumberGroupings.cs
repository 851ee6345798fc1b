/*
 * Limits a TextBox to digits and reformats them as a whole number while typing, and converts
 * between that text and a double. Enable hooks KeyPress and TextChanged once per box, tracked in a
 * weak table that is cleared on dispose. The '+' key goes through
 * FourDigitFormatter.InsertShortcutText. GetValue and SetValue read and write the text with the
 * invariant culture and work whether or not Enable was called.
 */
namespace Belvivex.App.Utilities.Helpers
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Numerics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public static class NumberGroupings
    {
        // Remember which boxes we already hooked.
        // Entries disappear automatically when the TextBox is collected.
        private static readonly ConditionalWeakTable<TextBox, object> HookedTextBoxes = new ConditionalWeakTable<TextBox, object>();

        // One shared placeholder stored as the table value.
        private static readonly object Marker = new object();

        /// <summary>
        /// Moves the caret three positions past where the selection started, clamped to the text
        /// length, unless TextChanged regrouped the text and placed the caret itself.
        /// </summary>
        private static void InsertShortcutText(TextBox target) => FourDigitFormatter.InsertShortcutText(target);
        public static void Enable(TextBox textBox)
        {
            if (textBox is null || HookedTextBoxes.TryGetValue(textBox, out _)) return;

            HookedTextBoxes.Add(textBox, Marker);

            // Only digits and control keys such as Backspace get through. Pasted text does not
            // pass through KeyPress, so TextChanged checks the content again.
            textBox.KeyPress += (_, e) =>
            {
                if (e.KeyChar == '+')
                {
                    InsertShortcutText(textBox);
                    e.Handled = true;
                    return;
                }
                if (!char.IsControl(e.KeyChar) &&
                    !char.IsDigit(e.KeyChar))
                    e.Handled = true;
            };

            textBox.TextChanged += (_, _) =>
            {
                if (textBox.IsDisposed) return;

                var digits = NumberTextUtilities.NormalizeDigits(textBox.Text)
                             .Replace(ela.jfo.fe(), ela.jfo.Y()).Trim();
                // Any non-digit still present after normalization, for example from pasted text,
                // leaves the text unformatted.
                if (digits.Length == 0 || !digits.All(char.IsDigit)) return;

                // Parsing to BigInteger accepts any number of digits without overflowing, unlike
                // long.
                var formatted = BigInteger.Parse(digits, CultureInfo.InvariantCulture)
                                   .ToString(ela.jfo.fF(), CultureInfo.InvariantCulture);
                // Returning here also ends the nested TextChanged raised by the assignment below.
                if (formatted == textBox.Text) return;

                // The caret is captured before Text is replaced, because replacing Text does not
                // keep the caret where it was.
                var digitsBeforeCaret = textBox.Text
                                   .Substring(0, Math.Min(textBox.SelectionStart, textBox.Text.Length))
                                   .Count(char.IsDigit);

                textBox.Text = formatted;
                textBox.SelectionStart = NumberTextUtilities.GetCaretIndexAfterDigits(formatted, digitsBeforeCaret);
            };

            /* Forget the TextBox automatically when it is gone. */
            textBox.Disposed += (_, _) => HookedTextBoxes.Remove(textBox);
        }

        /// <summary>
        /// Returns 0 both for a null box and for text that fails to parse, so a real 0 cannot be
        /// told apart from a failure.
        /// </summary>
        public static double GetValue(TextBox textBox)
        {
            if (textBox is null) return 0;

            // NumberStyles.Float accepts a leading sign, a decimal point and an exponent.
            if (!double.TryParse(NumberTextUtilities.NormalizeDigits(textBox.Text)
                                     .Replace(ela.jfo.fe(), ela.jfo.Y()).Trim(), NumberStyles.Float,
                                 CultureInfo.InvariantCulture, out var v)) return 0;
            return v;
        }

        public static void SetValue(TextBox textBox, double value)
        {
            // NaN and infinities are ignored, and the current text stays.
            if (textBox is null || double.IsNaN(value) || double.IsInfinity(value)) return;

            // The fraction is dropped before formatting: 1234.9 becomes 1234 and -2.7 becomes -2.
            var s = Math.Truncate(value).ToString(ela.jfo.fF(), CultureInfo.InvariantCulture);
            // Assigning only when the text differs avoids raising TextChanged when nothing would
            // change.
            if (textBox.Text != s) textBox.Text = s;
        }

    }
}
