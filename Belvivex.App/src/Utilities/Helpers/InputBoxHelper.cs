/*
 * Builds a fixed-size modal form in code for one line of text, with a prompt, a text box and two
 * buttons placed by hand. The text is returned only when the dialog closes with OK.
 */
namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>A small right-to-left dialog that asks for one line of text.</summary>
    public static class InputBoxHelper
    {
        /// <summary>Returns the text entered, or null when the user cancels.</summary>
        public static string? Show(string title, string prompt, string defaultValue = "")
        {
            using var form = new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                ClientSize = new Size(380, 120)
            };
            var label = new Label { Text = prompt, Location = new Point(12, 12), Size = new Size(356, 20) };
            // A null default becomes empty text.
            var textBox = new TextBox { Text = defaultValue ?? string.Empty, Location = new Point(12, 38), Size = new Size(356, 24) };
            var ok = new Button { Text = "تایید", DialogResult = DialogResult.OK, Location = new Point(206, 78), Size = new Size(80, 28) };
            var cancel = new Button { Text = "انصراف", DialogResult = DialogResult.Cancel, Location = new Point(290, 78), Size = new Size(80, 28) };
            form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
            // With these two settings Enter acts as OK and Esc as Cancel. Closing the window also
            // counts as Cancel, so only OK returns text, even when that text is empty.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            // The text is read here, before the using statement disposes the form.
            return form.ShowDialog() == DialogResult.OK ? textBox.Text : null;
        }
    }
}
