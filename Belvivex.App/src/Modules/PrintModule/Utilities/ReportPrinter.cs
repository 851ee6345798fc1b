/*
 * Builds a FastReport report through a caller-supplied async factory, prepares it and opens its
 * preview, while showing the main form's cancellable progress indicator and the application wait
 * cursor. User cancellation is checked before and after preparation, and preparation itself runs
 * with CancellationToken.None. A null report, a cancellation or any exception ends with the
 * progress indicator hidden and a message box or status text.
 */
using FastReport;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Modules.PrintModule.Utilities
{
    public static class ReportPrinter
    {
        private const string PreparingReportStatus = "در حال آماده\u200Cسازی گزارش...";
        private const string ReportNotAvailableMessage = "Report could not be created.";
        private const string ReportCancelledStatus = "Report preparation cancelled.";
        private const string ReportErrorMessage = "Error while preparing report: ";

        public static async Task ShowAsync(
            Func<Task<Report?>> reportFactory,
            string statusText = PreparingReportStatus)
        {
            if (reportFactory == null) throw new ArgumentNullException(nameof(reportFactory));

            Report? report = null;
            var cancellationToken = CancellationToken.None;
            // Set while this method has turned the wait cursor on, so finally resets it only if
            // the success path has not already cleared it.
            var usesManagedWaitCursor = false;

            try
            {
                Application.UseWaitCursor = true;
                usesManagedWaitCursor = true;
                // The returned token carries the user's cancel request and is polled between
                // steps.
                cancellationToken = FrmMain.StartCancellableProgress(statusText);
                report = await reportFactory();
                // A null factory result means no report was built; the early return still runs
                // finally, which has nothing to dispose.
                if (report == null)
                {
                    FrmMain.ShowMarqueeProgress(false, string.Empty);
                    CustomMessageBox.Show(ReportNotAvailableMessage);
                    return;
                }

                cancellationToken.ThrowIfCancellationRequested();
                await report.PrepareAsync(CancellationToken.None);

                cancellationToken.ThrowIfCancellationRequested();
                FrmMain.ShowMarqueeProgress(false, string.Empty);
                // The wait cursor is cleared before the preview opens so the preview is not shown
                // under a busy cursor.
                Application.UseWaitCursor = false;
                usesManagedWaitCursor = false;
                report.ShowPrepared();
            }
            catch (OperationCanceledException)
            {
                FrmMain.ShowMarqueeProgress(false, string.Empty);
                FrmMain.SetProgressStatus(ReportCancelledStatus);
            }
            catch (Exception ex)
            {
                FrmMain.ShowMarqueeProgress(false, string.Empty);
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ReportErrorMessage + ex.Message);
            }
            finally
            {
                FrmMain.ShowMarqueeProgress(false, string.Empty);
                if (usesManagedWaitCursor)
                    Application.UseWaitCursor = false;
                // Disposes the report on every exit path, including after ShowPrepared returns.
                report?.Dispose();
            }
        }
    }
}
