using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// Members of the chart of accounts list that its pieces call and that no piece defines:
    /// the state fields of the designer's handlers, the reload, the toolbar handlers wired in
    /// InitializeToolbarAsync and the exports the designer's handlers name.
    /// </summary>
    public partial class FrmChartOfAccountList
    {
        /// <summary>True while the tree is collapsed (the expand/collapse button).</summary>
        private bool _maximize;
        private CancellationTokenSource? _treeCTS;
        private CancellationTokenSource? _cmbCTS;

        /// <summary>
        /// Reloads the grid and the tree; the main-group combo (if a group is picked) limits both
        /// to that branch.
        /// </summary>
        private async Task RefreshViewAsync()
        {
            if (cmbLevelFilter.SelectedValue is long groupId)
                _selectedNodeId = groupId;

            _cmbCTS?.Cancel();
            _cmbCTS = new CancellationTokenSource();
            _treeCTS?.Cancel();
            _treeCTS = new CancellationTokenSource();
            try
            {
                await LoadAccountsAsync(_cmbCTS.Token);
                await LoadAccountsTreeViewAsync(_treeCTS.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private Task LoadAccountsTreeViewAsync() => LoadAccountsTreeViewAsync(CancellationToken.None);

        /// <summary>
        /// Joins the list to its controls once the form loads: toolbar permissions and handlers,
        /// the level and main-group combos, and the tree/grid selection events.
        /// </summary>
        private void InitializeListControls()
        {
            InitializeToolbarPermissions();
            SetLevelComboBoxItems();
            InitializeCmbDate();
            treeViewChartOfAccounts.AfterSelect += TreeViewChartOfAccounts_AfterSelect;
            dataGridViewChartOfAccounts.SelectionChanged += dgvItems_SelectionChanged;
            EventHandlerExtensions.RunSafe(InitializeToolbarAsync);
        }

        private Task Print_PageAsync()
        {
            BaseToolbar_ToPdf();
            return Task.CompletedTask;
        }

        private Task Preview_PageAsync()
        {
            BaseToolbar_ToPdf();
            return Task.CompletedTask;
        }

        private Task ExportExcel_PageAsync()
        {
            BaseToolbar_ToExcel();
            return Task.CompletedTask;
        }

        private Task ExportPdf_PageAsync()
        {
            BaseToolbar_ToPdf();
            return Task.CompletedTask;
        }

        /// <summary>The account of the current grid row becomes the selected account.</summary>
        private void dgvItems_SelectionChanged(object? sender, EventArgs e)
        {
            if (dataGridViewChartOfAccounts.CurrentRow?.DataBoundItem is ChartOfAccountsViewModel row)
                lblSelectedAccount.Text = $"{row.Code} - {row.Name}";
        }

        /// <summary>Inactive accounts are shown greyed in the tree.</summary>
        private void DecorateNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is ChartOfAccounts account && !account.IsActive)
                    node.ForeColor = SystemColors.GrayText;
                DecorateNodes(node.Nodes);
            }
        }

        private ChartOfAccountsViewModel? CurrentRowViewModel =>
            dataGridViewChartOfAccounts.CurrentRow?.DataBoundItem as ChartOfAccountsViewModel;

        /// <summary>Opens the account form for the current row (read-only when viewing).</summary>
        private async Task OpenSelectedAccountAsync(bool readOnly)
        {
            var row = CurrentRowViewModel;
            if (row == null || row.Id <= 0)
            {
                CustomMessageBox.Show("ابتدا یک حساب را انتخاب کنید.", "حساب", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var account = await context.ChartOfAccounts
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == row.Id);
            if (account == null)
                return;

            var result = await FormDialogHelper.ShowDialogAsync(new FrmChartOfAccount(account, _dbContextFactory, false, readOnly), this);
            if (result == DialogResult.OK && !IsDisposed)
                await RefreshViewAsync();
        }

        // ---- toolbar handlers (wired in InitializeToolbarAsync) ----------------------------

        private void Toolbar_AddClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () =>
        {
            // A new account under the selected one (a root when nothing is selected).
            var account = new ChartOfAccounts
            {
                Code = "",
                Name = "",
                IsActive = true,
                ParentId = CurrentRowViewModel?.Id,
                InsertedBy = Belvivex.App.Dtos.Session.Current.UserId,
            };
            var result = await FormDialogHelper.ShowDialogAsync(new FrmChartOfAccount(account, _dbContextFactory, true, false), this);
            if (result == DialogResult.OK && !IsDisposed)
                await RefreshViewAsync();
        });

        private void Toolbar_EditClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => OpenSelectedAccountAsync(false));

        private void Toolbar_ViewClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => OpenSelectedAccountAsync(true));

        private void Toolbar_DeleteClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(DeactivateSelectedAccountAsync);

        private void Toolbar_RefreshClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(RefreshViewAsync);

        private void Toolbar_ToPDFClicked(object? sender, EventArgs e) => BaseToolbar_ToPdf();

        private void Toolbar_ToExcelClicked(object? sender, EventArgs e) => BaseToolbar_ToExcel();

        private void Toolbar_LiveSearchChanged(object? sender, EventArgs e)
        {
            if (_isRefreshing) return;
            EventHandlerExtensions.RunSafe(() => LoadAccountsAsync());
        }

        private void Toolbar_CancelSearchClicked(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(ResetFiltersAsync);

        private void Toolbar_ExitClicked(object? sender, EventArgs e) => Close();

        private void Toolbar_CmbLevelIndexChanged(object? sender, EventArgs e)
        {
            if (_isRefreshing) return;
            SetLevelFilter();
            EventHandlerExtensions.RunSafe(() => LoadAccountsAsync());
        }
    }
}
