/*
 * Debounces report refreshes: each call cancels the running load and any earlier pending refresh,
 * waits 500 ms, and then, if no newer call has replaced its token, reloads only the grid currently
 * shown. Layout is suspended on the grid, its panel and the form while the loader runs.
 * Cancellation ends the call silently; other errors are logged and shown.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdProfileReport : BaseForm
    {
        private async Task ReloadReportAsync()
        {
            try
            {
                if (!CanRefresh(baseToolbar))
                    return;

                _loadCts?.Cancel();
                // Cancelling the previous token makes an earlier call's pending delay end early,
                // so a burst of calls results in one reload, by the last caller.
                _refreshCts?.CancelAsync();
                _refreshCts?.Dispose();
                _refreshCts = new CancellationTokenSource();
                var token = _refreshCts.Token;

                // A cancelled delay throws OperationCanceledException, which the empty catch below
                // absorbs. The check after it covers cancellation that arrives just as the delay
                // completes.
                await Task.Delay(500, token);
                if (token.IsCancellationRequested)
                    return;

                DataGridView grid = GetVisibleGrid();
                if (grid == null || !grid.Visible)
                {
                    CustomMessageBox.Show(NoVisibleGridMessage, InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                grid.SuspendLayout();
                pnlGrids.SuspendLayout();
                SuspendLayout();
                try
                {
                    string gridName = grid.Name;
                    // For example, a visible grid named GridName3 runs LoadGrid3Async. An
                    // unmatched name returns, but the finally block still resumes layout.
                    if (gridName == GridName1)
                        await LoadGrid1Async();
                    else if (gridName == GridName2)
                        await LoadGrid2Async();
                    else if (gridName == GridName3)
                        await LoadGrid3Async();
                    else if (gridName == GridName4)
                        await LoadGrid4Async();
                    else if (gridName == GridName5)
                        await LoadGrid5Async();
                    else if (gridName == GridName6)
                        await LoadGrid6Async();
                    else if (gridName == GridName7)
                        await LoadGrid7Async();
                    else if (gridName == GridName8)
                        await LoadGrid8Async();
                    else
                        return;
                }
                finally
                {
                    grid.ResumeLayout();
                    pnlGrids.ResumeLayout();
                    ResumeLayout();
                    // A newer call has replaced this one, so its repaint is skipped.
                    if (!token.IsCancellationRequested)
                        grid.Refresh();
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, RefreshErrorLogMessage);
                // No message box is shown once the form has been disposed.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(RefreshErrorMessagePrefix + ex.Message, ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
