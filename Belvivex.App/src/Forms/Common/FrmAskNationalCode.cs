/*
 * A small fixed-size, right-to-left dialog with one box that takes only digits, at most ten of
 * them, and two buttons that close it with OK or Cancel. The caller reads the dialog result to
 * learn which button closed it, and reads NationalCode for the text entered.
 */
namespace Belvivex.App.Forms.Common
{
    /// <summary>
    /// Asks the signed-in user for the national code of the person linked to the user (after login).
    /// </summary>
    public class FrmAskNationalCode : BaseForm
    {
        private readonly TextBox txtNationalCode;

        public FrmAskNationalCode()
        {
            Text = "کد ملی";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            ClientSize = new Size(360, 130);

            var lbl = new Label { Text = "کد ملی (۱۰ رقم) را وارد کنید:", Location = new Point(12, 14), Size = new Size(336, 22) };
            txtNationalCode = new TextBox { Location = new Point(12, 42), Size = new Size(336, 24), MaxLength = 10 };
            // Any key that is neither a digit nor a control character is marked handled and
            // dropped. Backspace and Ctrl shortcuts still reach the box, and MaxLength stops the
            // text at ten characters.
            txtNationalCode.KeyPress += (_, e) => { if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)) e.Handled = true; };
            var ok = new Button { Text = "تایید", DialogResult = DialogResult.OK, Location = new Point(186, 86), Size = new Size(80, 30) };
            var cancel = new Button { Text = "بعدا", DialogResult = DialogResult.Cancel, Location = new Point(270, 86), Size = new Size(80, 30) };
            Controls.AddRange(new Control[] { lbl, txtNationalCode, ok, cancel });
            // Enter presses the OK button and Escape presses the later one. Each button's
            // DialogResult closes the modal dialog with that result, so no click handlers are
            // needed.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The code entered (trimmed).</summary>
        public string NationalCode => txtNationalCode.Text.Trim();
    }
}
