/*
 * Modal dialog for picking a Persian year and pulling that year's calendar occasions through
 * CalendarOccasionSyncService.SyncYearAsync. The sync button runs SyncAsync through RunSafe; the
 * button is disabled during the call and the label shows progress. A failed result shows its
 * ErrorMessage and keeps the dialog open for another try. Success writes the added and updated
 * counts and closes with OK.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Ops.Calendar
{
    /// <summary>
    /// Downloads the calendar occasions of a year from the vendor's server into the calendar
    /// (CalendarOccasionSyncService). Closes with OK after a successful sync.
    /// </summary>
    public class FrmSyncOccasions : BaseForm
    {
        private readonly CalendarOccasionSyncService _syncService;
        private readonly NumericUpDown numYear;
        private readonly Button btnSync;
        private readonly Label lblStatus;

        public FrmSyncOccasions(CalendarOccasionSyncService syncService)
        {
            _syncService = syncService;
            Text = "دریافت مناسبت های تقویم";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            ClientSize = new Size(360, 150);

            var lblYear = new Label { Text = "سال:", Location = new Point(12, 18), Size = new Size(80, 22) };
            // Object initializers assign in written order, so Minimum and Maximum must come before
            // Value: under the default 0 to 100 range, setting the current year first would throw
            // ArgumentOutOfRangeException.
            numYear = new NumericUpDown { Minimum = 1300, Maximum = 1500, Value = DateTimeHelper.GetCurrentPersianYear(), Location = new Point(100, 16), Size = new Size(100, 24) };
            btnSync = new Button { Text = "دریافت", Location = new Point(210, 14), Size = new Size(120, 28) };
            lblStatus = new Label { Location = new Point(12, 60), Size = new Size(336, 40) };
            var btnClose = new Button { Text = "بستن", DialogResult = DialogResult.Cancel, Location = new Point(250, 108), Size = new Size(90, 28) };
            btnSync.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SyncAsync, "SyncOccasions");
            // Both this handler and the button's DialogResult end the dialog, and the result stays
            // Cancel.
            btnClose.Click += (_, _) => Close();
            Controls.AddRange(new Control[] { lblYear, numYear, btnSync, lblStatus, btnClose });
            CancelButton = btnClose;
        }

        private async Task SyncAsync()
        {
            btnSync.Enabled = false;
            lblStatus.Text = "در حال دریافت...";
            try
            {
                // The decimal value is cast to int, and the control's range keeps it between 1300
                // and 1500.
                var result = await _syncService.SyncYearAsync((int)numYear.Value);
                if (!result.IsSuccess)
                {
                    lblStatus.Text = "دریافت انجام نشد: " + result.ErrorMessage;
                    return;
                }
                lblStatus.Text = $"افزوده: {result.Added}، به روز شده: {result.Updated}";
                DialogResult = DialogResult.OK;
                Close();
            }
            finally
            {
                // Re-enabled in finally so a thrown exception does not leave the button disabled.
                btnSync.Enabled = true;
            }
        }
    }
}
