/*
 * Modal dialog that collects a subject and a description and sends them to the vendor as a problem
 * report with category Suggestion and priority Normal. The report also carries the session user
 * name, machine name, program version and local time. The send button runs SendAsync through
 * RunSafe, which requires both fields and disables the button during the call. The dialog closes
 * with OK only when the service reports success; on failure the text stays in place so the user
 * can send again.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Ops.BelvivexCo
{
    /// <summary>
    /// Sends a suggestion for the program's development to the vendor (through the remote services client,
    /// as a report of the category "Suggestion").
    /// </summary>
    public class FrmDevelopmentSuggestion : BaseForm
    {
        private readonly IBelviVexCoService _service;
        private readonly TextBox txtSubject;
        private readonly TextBox txtDescription;
        private readonly Button btnSend;

        public FrmDevelopmentSuggestion(IBelviVexCoService service)
        {
            _service = service;
            Text = "پیشنهاد توسعه";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            ClientSize = new Size(460, 320);

            var lblSubject = new Label { Text = "موضوع:", Location = new Point(12, 14), Size = new Size(80, 22) };
            txtSubject = new TextBox { Location = new Point(100, 12), Size = new Size(348, 24) };
            var lblDescription = new Label { Text = "شرح:", Location = new Point(12, 48), Size = new Size(80, 22) };
            txtDescription = new TextBox { Location = new Point(12, 72), Size = new Size(436, 190), Multiline = true, ScrollBars = ScrollBars.Vertical };
            btnSend = new Button { Text = "ارسال", Location = new Point(262, 276), Size = new Size(90, 30) };
            // A button with DialogResult Cancel closes the modal dialog when clicked, and as
            // CancelButton it also answers Esc.
            var btnCancel = new Button { Text = "انصراف", DialogResult = DialogResult.Cancel, Location = new Point(358, 276), Size = new Size(90, 30) };
            // The returned task is discarded; RunSafe receives the name DevelopmentSuggestion
            // along with the call.
            btnSend.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SendAsync, "DevelopmentSuggestion");
            Controls.AddRange(new Control[] { lblSubject, txtSubject, lblDescription, txtDescription, btnSend, btnCancel });
            CancelButton = btnCancel;
        }

        private async Task SendAsync()
        {
            if (string.IsNullOrWhiteSpace(txtSubject.Text) || string.IsNullOrWhiteSpace(txtDescription.Text))
            {
                DialogHelper.ShowWarning("موضوع و شرح پیشنهاد را بنویسید.");
                return;
            }

            // Disabled while awaiting so repeated clicks cannot send the same suggestion twice;
            // finally re-enables it after success, failure or an exception.
            btnSend.Enabled = false;
            try
            {
                bool ok = await _service.SendProblemReportAsync(new ProblemReportData
                {
                    Title = txtSubject.Text.Trim(),
                    Description = txtDescription.Text.Trim(),
                    Category = "Suggestion",
                    Priority = "Normal",
                    Username = Session.Current.UserName,
                    ComputerName = Environment.MachineName,
                    Version = Application.ProductVersion,
                    Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                });
                // Only a true result closes the dialog; false keeps it open and shows an error.
                if (ok)
                {
                    DialogHelper.ShowSuccess("پیشنهاد شما ارسال شد. سپاس.");
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    DialogHelper.ShowError("ارسال انجام نشد. اتصال را بررسی کنید.");
                }
            }
            finally
            {
                btnSend.Enabled = true;
            }
        }
    }
}
