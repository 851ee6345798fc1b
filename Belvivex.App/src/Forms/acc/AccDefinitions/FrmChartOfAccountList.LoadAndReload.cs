/*
 * Loads and refreshes a screen that shows a tree of account groups beside an accounts grid. Every
 * full reload goes through ReloadAsync, which cancels any load still running through the shared
 * _gridCts, clears both controls, then fills the tree and then the grid. Refresh requests first
 * wait through a 300 ms debounce with their own token source. Editing fetches the selected account
 * from a new context, shows the edit dialog and reloads when the dialog returns OK.
 */
#nullable enable
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        #region Form Load

        private async Task LoadFormAsync()
        {
            await PopulateAccountGroupsTree();
            SetupDataGrid();
            SetupGridColumns();

            // Handlers are attached only after the tree and grid are filled, so the initial
            // population does not raise them.
            tvAccountGroups.AfterSelect += TreeView_AfterSelect;
            dgvAccounts.SelectionChanged += GridView_SelectionChanged;

            SetupUI();
        }

        #endregion

        #region Data Loading

        private async Task ReloadAsync()
        {
            // Cancel previous load
            _gridCts?.Cancel();
            // Cancelling before disposal lets an earlier load that is still awaiting see the
            // cancellation, and only the newest load's token stays live.
            _gridCts?.Dispose();
            _gridCts = new CancellationTokenSource();
            var ct = _gridCts.Token;

            // Clean disabling and clearing
            if (!IsDisposed)
            {
                dgvAccounts.Enabled = false;
                dgvAccounts.DataSource = null;
                tvAccountGroups.Enabled = false;
                tvAccountGroups.Nodes.Clear();
            }

            try
            {
                await LoadAccountGroupsTreeAsync(ct);
                // Skips the accounts load if a newer reload started while the tree was loading.
                ct.ThrowIfCancellationRequested();

                await LoadAccountsAsync(ct);
            }
            catch (OperationCanceledException) { /* Expected */ }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("Error loading Chart of Accounts.\n" + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                AppLogger.LogError(ex);
            }
            finally
            {
                // This runs on success, error and cancellation alike, so the controls are not left
                // disabled.
                if (!IsDisposed)
                {
                    dgvAccounts.Enabled = true;
                    tvAccountGroups.Enabled = true;
                }
            }
        }

        private async Task RefreshDebouncedAsync()
        {
            // Requests that arrive while _isLoading is set are dropped, not queued.
            if (_isLoading)
                return;

            _refreshCts?.Cancel();
            _refreshCts?.Dispose();
            _refreshCts = new CancellationTokenSource();
            var ct = _refreshCts.Token;

            // For example, with three calls 100 ms apart, each one cancels the previous delay, so
            // only the third reaches ReloadAsync, 300 ms after it was made.
            try
            {
                // Small delay for debouncing
                await Task.Delay(300, ct);
                ct.ThrowIfCancellationRequested();

                await ReloadAsync();
            }
            catch (OperationCanceledException) { /* Expected */ }
        }

        #endregion

        #region Event Handlers

        private async Task EditSelectedAccountAsync()
        {
            if (dgvAccounts.CurrentRow?.DataBoundItem is not ChartOfAccountsViewModel account)
                return;

            var id = account.Id;
            // Rows without a positive Id are not looked up.
            if (id <= 0)
                return;

            await using var context = await _dbFactory.CreateDbContextAsync();
            // The creator and updater navigations are included so the dialog receives the account
            // with them loaded.
            var dbAccount = await context.ChartOfAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == id);

            if (dbAccount is null)
                return;

            var result = await FormDialogHelper.ShowDialogAsync(new FrmChartOfAccount(dbAccount, _dbFactory, false, false), this);
            // The form may have been disposed while the dialog was awaited, so it reloads only if
            // it still exists.
            if (result == DialogResult.OK && !IsDisposed)
                await ReloadAsync();
        }

        #endregion
    }
}
