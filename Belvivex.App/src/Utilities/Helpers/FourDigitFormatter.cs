/*
 * Makes a TextBox group the integer part of a number into blocks of four digits, separated by
 * spaces, as the user types, and filters keystrokes. EnableFourDigitGrouping attaches a KeyPress
 * filter and a TextChanged handler. The TextChanged handler normalizes, validates and rewrites the
 * text, then puts the caret back by counting digits. A weak table records which boxes are hooked
 * so each box is hooked once, and the entry is removed on dispose. InsertShortcutText handles the
 * '+' key here and is also used by NumberGroupings and ThreeDigitFormatter.
 */
namespace Belvivex.App.Utilities.Helpers
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public static class FourDigitFormatter
    {
        // Tracks every TextBox to which the behaviour has already been attached.
        private static readonly ConditionalWeakTable<TextBox, object> HookedTextBoxes = new ConditionalWeakTable<TextBox, object>();

        // A single reusable placeholder stored as the value in the table.
        private static readonly object Marker = new object();
        internal static void InsertShortcutText(TextBox target)
        {
            var caret = target.SelectionStart;
            var shortcut = ela.jfo.ff();
            // Predicts the text a plain insertion would give. Assigning SelectedText can raise
            // TextChanged before this method goes on, and a mismatch afterwards shows that the
            // handler rewrote the text.
            var expected = target.Text.Remove(caret, target.SelectionLength).Insert(caret, shortcut);
            target.SelectedText = shortcut;
            // When TextChanged regrouped the text, it already placed the caret.
            if (target.Text == expected)
                target.SelectionStart = Math.Min(caret + 3, target.Text.Length);
        }
        public static void EnableFourDigitGrouping(TextBox textBox)
        {
            // The lookup stops repeated calls from adding a second set of handlers, and Add would
            // also throw for a key already in the table.
            if (textBox is null || HookedTextBoxes.TryGetValue(textBox, out _)) return;

            // Store the control together with the sentinel object.
            HookedTextBoxes.Add(textBox, Marker);

            textBox.TextChanged += (_, _) =>
            {
                if (textBox.IsDisposed) return;

                var number = NumberTextUtilities.NormalizeDigits(textBox.Text)
                             .Replace(ela.jfo.Z(), ela.jfo.Y()).Trim();

                if (number.Length == 0 ||
                    number == ela.jfo.c() || number == ela.jfo.gb() || number == ela.jfo.SS())
                    return;

                // Text that fails IsValidNumber stays exactly as typed and is not rewritten.
                if (!NumberTextUtilities.IsValidNumber(number)) return;

                // Counts the digits to the left of the caret in the unformatted text, so the caret
                // can go after the same digit once the separators move. For 12345 with the caret
                // at the end, the count is 5.
                var digitsBeforeCaret = textBox.Text
                                   .Substring(0, Math.Min(textBox.SelectionStart, textBox.Text.Length))
                                   .Count(char.IsDigit);

                var isNegative = number.StartsWith(ela.jfo.c(), StringComparison.Ordinal);
                if (isNegative) number = number.Substring(1);

                // A split limit of 2 keeps everything after the first dot together as the
                // fraction, which is never grouped.
                var parts = number.Split('.', 2);
                var integerPart = parts[0];
                var fractionPart = parts.Length == 2 ? ela.jfo.gb() + parts[1] : ela.jfo.Y();

                // Example: 12345 becomes "1 2345", because a space is placed where the remaining
                // length is a multiple of four. The fifth digit is then at index 5, so the caret
                // lands at 6, the end.
                var groupedInteger = NumberTextUtilities.GroupDigits(integerPart, 4, ' ');
                var formatted = (isNegative ? ela.jfo.c() : ela.jfo.Y()) + groupedInteger + fractionPart;

                // Assigning Text below raises TextChanged again, and this check ends that nested
                // run once the text already matches.
                if (formatted == textBox.Text) return;

                textBox.Text = formatted;
                textBox.SelectionStart = Math.Min(NumberTextUtilities.GetCaretIndexAfterDigits(formatted, digitsBeforeCaret), formatted.Length);
            };

            textBox.KeyPress += (_, e) =>
            {
                // The '+' character itself never reaches the text; InsertShortcutText puts the
                // shortcut in its place.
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

                // A second dot is blocked unless the selection being replaced holds the existing
                // one.
                if (e.KeyChar == '.' && textBox.Text.Contains('.') &&
                    textBox.SelectedText.IndexOf('.') < 0)
                    e.Handled = true;

                // A minus is accepted only at position 0, and only when no minus exists outside
                // the selection.
                if (e.KeyChar == '-')
                {
                    if (textBox.SelectionStart != 0 ||
                        (textBox.Text.Contains('-') && textBox.SelectedText.IndexOf('-') < 0))
                        e.Handled = true;
                }
            };
            // Removing the entry means a disposed box no longer counts as hooked.
            textBox.Disposed += (_, _) => HookedTextBoxes.Remove(textBox);

        }

    }
}
