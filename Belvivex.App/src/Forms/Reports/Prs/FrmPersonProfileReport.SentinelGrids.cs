/*
 * Sets up the report's grids, loads the selected float account, and sends each grid to its own
 * loader. InitializeSentinelGridsAsync moves nine grids into PnlGridHost, hides them, makes them
 * read-only and right-to-left, then sets columns, handlers and visibility. LoadInitialDataAsync
 * takes the grid from ReturnCurrentMainDgv and picks a loader by matching its Name.
 * LoadFloatDataAsync cancels any earlier load through the shared _floatDataCts, reads the account
 * with its Person, updates the labels, then runs ProcessAndDisplayDataAsync.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs;

public partial class FrmPersonProfileReport : BaseForm
{
    private async Task LoadInitialDataAsync()
    {
        try
        {
            // When IsFloatAccountSelected fails for FloatAccountId, the method returns before any
            // grid is looked up.
            if (!IsFloatAccountSelected(FloatAccountId)) return;

            var gridToShow = ReturnCurrentMainDgv();
            // A null or hidden grid means there is nothing to load, so the user gets an
            // information message instead.
            if (gridToShow == null || !gridToShow.Visible)
            {
                CustomMessageBox.Show(JCkqwBrogdE.jfoqaZFrKEx, JCkqwBrogdE.fuJmhFHUyXC, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // These are const so that prefix + section + suffix is a compile-time constant, which
            // C# requires for a case label.
            const string prefPrs = JCkqwBrogdE.EsPrs;
            const string suffGrid = JCkqwBrogdE.gridSuffix;

            // The grid's Name picks the loader. The data-sentinel grid goes to
            // ProcessAndDisplayDataAsync, and the others go to their own Load method. An unmatched
            // name returns with nothing loaded.
            switch (gridToShow.Name)
            {
                // --- 1. Data Sentinel Section ---
                case prefPrs + JCkqwBrogdE.sntDataSentinel + suffGrid:
                    await ProcessAndDisplayDataAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntDuplicateCases + suffGrid:
                    await LoadPrsSntDuplicateCasesGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntBulkNameRisk + suffGrid:
                    await LoadPrsSntBulkNameRiskGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntL1L2Correlation + suffGrid:
                    await LoadPrsSntL1L2CorrelationGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntSleepingBeauty + suffGrid:
                    await LoadPrsSntSleepingBeautyGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntVelocityBurn + suffGrid:
                    await LoadPrsSntVelocityBurnGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntThresholdSniper + suffGrid:
                    await LoadPrsSntThresholdSniperGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntShellNetwork + suffGrid:
                    await LoadPrsSntShellNetworkGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntGhostEntity + suffGrid:
                    await LoadPrsSntGhostEntityGridAsync();
                    break;
                case prefPrs + JCkqwBrogdE.sntOnline + suffGrid:
                    await LoadPrsSntOnlineGridAsync();
                    break;
                default:
                    return;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from any loader are shown with their message appended and then logged,
            // but not rethrown.
            CustomMessageBox.Show(JCkqwBrogdE.bnAiSZeWUGS + ex.Message, JCkqwBrogdE.fuJmhFHUyXC, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    private async Task InitializeSentinelGridsAsync()
    {
        // The layout is prepared before the body panel is docked and cleared.
        await PrepareReportLayoutAsync();

        PnlReportBody.Dock = DockStyle.Fill;
        PnlReportBody.Controls.Clear();

        // The data-sentinel grid from the dispatcher is not in this list. A null entry is skipped
        // so that the remaining grids are still set up.
        foreach (var grid in new DataGridView[]
                 {
                     PrsSntDuplicateCasesGrid, PrsSntBulkNameRiskGrid, PrsSntL1L2CorrelationGrid,
                     PrsSntSleepingBeautyGrid, PrsSntVelocityBurnGrid, PrsSntThresholdSniperGrid,
                     PrsSntShellNetworkGrid, PrsSntGhostEntityGrid, PrsSntOnlineGrid
                 })
        {
            if (grid == null) continue;

            // The grid is detached from its current parent and then added to PnlGridHost, so a
            // repeated call leaves it in the host.
            grid.Parent?.Controls.Remove(grid);
            PnlGridHost.Controls.Add(grid);
            grid.Dock = DockStyle.Fill;
            // Every grid starts hidden, and UpdateGridVisibility at the end decides which one
            // shows.
            grid.Visible = false;
            // With AutoGenerateColumns off, the columns come only from ConfigureGridColumns.
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.ReadOnly = true;
            grid.RowTemplate.Height = 25;
            grid.DefaultCellStyle.Font = Session.CurrentFont;
            grid.ColumnHeadersDefaultCellStyle.Font = Session.FontNormalBold;
            grid.RightToLeft = RightToLeft.Yes;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.EnableHeadersVisualStyles = false;

            // Totals are switched off for grids of the DataGridViewTotals type.
            if (grid is DataGridViewTotals totals)
                totals.ShowTotals = false;
        }

        // Columns, handlers and visibility are applied only after every grid has been styled and
        // re-parented.
        ConfigureGridColumns();
        AttachGridHandlers();
        UpdateGridVisibility();
    }

    private async Task LoadFloatDataAsync()
    {
        // Only a positive FloatAccountId starts a load, so zero or a negative value does nothing.
        if (!(FloatAccountId <= 0))
        {

            // A newer call cancels the token of an earlier one that is still awaiting. That call
            // then leaves through the OperationCanceledException handler.
            _floatDataCts?.Cancel();
            _floatDataCts?.Dispose();
            _floatDataCts = new CancellationTokenSource();
            var ct = _floatDataCts.Token;

            try
            {
                // A fresh context is made for each call and disposed when the method exits.
                await using var context = await _contextFactory.CreateDbContextAsync(ct);

                // The read is no-tracking and includes Person. It gives null when no account has
                // that Id.
                var floatAccount = await context.FloatAccounts
                    .AsNoTracking()
                    .Include(m => m.Person)
                    .FirstOrDefaultAsync(e => e.Id == FloatAccountId, ct);

                // Check if cancelled
                ct.ThrowIfCancellationRequested();

                // UI updates (only reached if not cancelled)
                if (!IsDisposed)
                {
                    // When no account is found, no labels change and no message is shown.
                    if (floatAccount != null)
                    {
                        FloatAccountName = floatAccount.Name;

                        FloatAccountPanel.TxtSelectedFloatAccountName.Text = SysMessages.SelectedFloatAccountName_ + floatAccount.Name;
                        labelFloatAccountName.Text = SysMessages.CurrentSelectedFloatAccountName_ + FloatAccountName;

                        // The layout gate is opened before ProcessAndDisplayDataAsync runs.
                        SetLayoutGate(true);
                        await ProcessAndDisplayDataAsync();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Expected when cancelled, ignore silently
            }
            catch (Exception ex)
            {
                // The message is shown only while the form is alive, but the error is always
                // logged.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(JCkqwBrogdE.bnAiSZeWUGS + ex.Message, JCkqwBrogdE.fuJmhFHUyXC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex, JCkqwBrogdE.bMBZanTOUEc);
            }
        }
    }
}
