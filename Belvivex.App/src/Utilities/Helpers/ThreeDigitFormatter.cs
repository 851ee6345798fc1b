/*
 * Makes a TextBox group the integer part of a number into threes separated by commas as the user
 * types, and uses the same keystroke filter as the four-digit version. EnableThreeDigitGrouping
 * attaches TextChanged and KeyPress handlers once per box, tracked in a weak table that is cleared
 * on dispose. The handler works out the caret from the count of digits before it, and the '+' key
 * goes to FourDigitFormatter.InsertShortcutText.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Belvivex.App.Utilities.Helpers
{
    public static class ThreeDigitFormatter
    {
        // Keeps track of every TextBox that already has the effect.
        private static readonly ConditionalWeakTable<TextBox, object> HookedTextBoxes = new ConditionalWeakTable<TextBox, object>();

        // One shared placeholder we can store as the value.
        private static readonly object Marker = new object();
        private static void InsertShortcutText(TextBox target) => FourDigitFormatter.InsertShortcutText(target);
        public static void EnableThreeDigitGrouping(TextBox textBox)
        {
            // Repeated calls return here, so handlers are never doubled and Add never sees a
            // duplicate key.
            if (textBox is null || HookedTextBoxes.TryGetValue(textBox, out _)) return;

            // mark the control
            HookedTextBoxes.Add(textBox, Marker);

            textBox.TextChanged += (_, _) =>
            {
                if (textBox.IsDisposed) return;

                var number = NumberTextUtilities.NormalizeDigits(textBox.Text)
                             .Replace(ela.jfo.fe(), ela.jfo.Y()).Trim();

                if (number.Length == 0 ||
                    number == ela.jfo.c() || number == ela.jfo.gb() || number == ela.jfo.SS())
                    return;

                // Input that fails IsValidNumber is left untouched.
                if (!NumberTextUtilities.IsValidNumber(number)) return;

                // Digits before the caret are counted before the rewrite; grouping characters are
                // not digits, so they do not affect the count.
                var digitsBeforeCaret = textBox.Text
                                   .Substring(0, Math.Min(textBox.SelectionStart, textBox.Text.Length))
                                   .Count(char.IsDigit);

                var isNegative = number.StartsWith(ela.jfo.c(), StringComparison.Ordinal);
                if (isNegative) number = number.Substring(1);

                // Only the first dot splits, so the fraction keeps its digits ungrouped.
                var parts = number.Split('.', 2);
                var integerPart = parts[0];
                var fractionPart = parts.Length == 2 ? ela.jfo.gb() + parts[1] : ela.jfo.Y();

                // Example: 1234567 becomes "1,234,567". With the caret after "1234" the count is
                // 4, the fourth digit sits at index 4, and the caret lands at 5, right after
                // "1,234".
                var groupedInteger = NumberTextUtilities.GroupDigits(integerPart, 3, ',');
                var formatted = (isNegative ? ela.jfo.c() : ela.jfo.Y()) + groupedInteger + fractionPart;

                // This check ends the nested TextChanged that the assignment below raises.
                if (formatted == textBox.Text) return;

                textBox.Text = formatted;
                textBox.SelectionStart = Math.Min(NumberTextUtilities.GetCaretIndexAfterDigits(formatted, digitsBeforeCaret), formatted.Length);
            };

            textBox.KeyPress += (_, e) =>
            {
                if (e.KeyChar == '+')
                {
                    InsertShortcutText(textBox);
                    e.Handled = true;
                    return;
                }
                if (!char.IsControl(e.KeyChar) &&
                    !char.IsDigit(e.KeyChar) &&
                    e.KeyChar != '.' &&
                    e.KeyChar != '-')
                {
                    e.Handled = true;
                    return;
                }

                // Another dot is refused unless the selection being typed over contains the
                // current one.
                if (e.KeyChar == '.' && textBox.Text.Contains('.') &&
                    textBox.SelectedText.IndexOf('.') < 0)
                    e.Handled = true;

                // A minus must go at position 0, and only when none exists outside the selection.
                if (e.KeyChar == '-')
                {
                    if (textBox.SelectionStart != 0 ||
                        (textBox.Text.Contains('-') && textBox.SelectedText.IndexOf('-') < 0))
                        e.Handled = true;
                }
            };
            textBox.Disposed += (_, _) => HookedTextBoxes.Remove(textBox);

        }

    }
}
