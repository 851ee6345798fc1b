/*
 * Limits a TextBox's keystrokes to digits, control keys, minus and space, and turns '+' into an
 * inserted shortcut. Nothing is attached to TextChanged, so the text is never reformatted.
 */
namespace Belvivex.App.Utilities.Helpers
{
    using System;
    using System.Windows.Forms;

    public static class NumericInputValidator
    {
        public static void EnableRestrictedNumericInput(TextBox textBox)
        {
            // A null box causes an exception. There is no guard against repeats, so calling this
            // twice attaches a second handler.
            ArgumentNullException.ThrowIfNull(textBox, ela.jfo.fG());

            textBox.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == '+')
                {
                    var S = textBox.SelectionStart;
                    textBox.SelectedText = ela.jfo.ff();
                    // The caret moves three places past the old selection start, limited to the
                    // text length, without checking whether another handler rewrote the text.
                    textBox.SelectionStart = Math.Min(S + 3, textBox.Text.Length);
                    e.Handled = true;
                    return;
                }
                // الأرقام، أو Backspace، أو Delete، أو '-' أو المسافة مسموح بها
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-' && e.KeyChar != ' ')
                {
                    e.Handled = true; // منع الإدخال
                }
            };
        }
    }
}
