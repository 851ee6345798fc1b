/*
 * Builds the chart-of-accounts tree for the list form, resets its filters and wires its toolbar.
 * LoadAccountsTreeViewAsync narrows the account query by level, by the selected node's subtree and
 * by the live-search text, then sorts the rows by FullPath and links them into nodes through
 * ParentId. ResetFiltersAsync clears those same filter inputs while _isRefreshing is set, then
 * reloads through RefreshViewAsync. InitializeToolbarAsync connects the toolbar's events to this
 * form's handlers.
 */
using System.ComponentModel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        private async Task LoadAccountsTreeViewAsync(CancellationToken cancellationToken)
        {
            await using DBContext context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
            IQueryable<ChartOfAccounts> q = context.ChartOfAccounts.Include((ChartOfAccounts x) => x.Parent).AsQueryable();
            // The level filter applies only for a positive value, so null or 0 shows every level.
            if (_selectedLevelFilter.HasValue && _selectedLevelFilter.Value > 0)
            {
                q = from x in q
                    where x.Level == _selectedLevelFilter.Value
                    select x;
            }
            if (_selectedNodeId > 0)
            {
                // A separate lookup fetches the selected account's FullPath; if no account has
                // that id, the subtree filter is skipped.
                ChartOfAccounts parentAccount = await context.ChartOfAccounts.FirstOrDefaultAsync((ChartOfAccounts x) => x.Id == _selectedNodeId, cancellationToken);
                if (parentAccount != null)
                {
                    // The trailing dash keeps sibling prefixes out: for the path "1-2", "1-2-5"
                    // matches but "1-20" does not, and the selected account itself is kept by its
                    // id.
                    q = from x in q
                        where x.FullPath.StartsWith(parentAccount.FullPath + "-") || x.Id == _selectedNodeId
                        select x;
                }
            }
            string keyword = baseToolbar.TxtLiveSearch.Text.Trim();
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                // The keyword filter is combined with the level and subtree filters, so a row must
                // pass all of them.
                q = from x in q
                    where x.Name.Contains(keyword) || x.Description.Contains(keyword) || x.Code.Contains(keyword) || x.FullPath.Contains(keyword) || (x.Parent != null && x.Parent.Name.Contains(keyword))
                    select x;
            }
            cancellationToken.ThrowIfCancellationRequested();
            List<ChartOfAccounts> data = await q.ToListAsync(cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            // The form can close while the query is awaited, so this returns before any control is
            // touched.
            if (base.IsDisposed)
            {
                return;
            }
            // Nodes are attached in this list's order, so the comparer also decides the order of
            // siblings in the tree.
            List<ChartOfAccounts> flat = data.OrderBy((ChartOfAccounts x) => x.FullPath, new DashSeparatedNumberComparer()).ToList();
            treeViewChartOfAccounts.BeginUpdate();
            try
            {
                treeViewChartOfAccounts.Nodes.Clear();
                // All nodes are created first so a parent's node can be found whatever order
                // parent and child appear in.
                Dictionary<long, TreeNode> map = new Dictionary<long, TreeNode>();
                foreach (ChartOfAccounts acc in flat)
                {
                    map[acc.Id] = new TreeNode
                    {
                        Text = "[" + acc.Code + "]  " + acc.Name,
                        Tag = acc
                    };
                }
                foreach (ChartOfAccounts item in flat)
                {
                    TreeNode node = map[item.Id];
                    // An account with no ParentId, or whose parent was filtered out of this
                    // result, becomes a root and gets the root font and back colour.
                    if (item.ParentId.HasValue && map.ContainsKey(item.ParentId.Value))
                    {
                        map[item.ParentId.Value].Nodes.Add(node);
                    }
                    else
                    {
                        node.NodeFont = Session.FontBig;
                        node.BackColor = Session.CurrentTheme.WarningBackColor;
                        treeViewChartOfAccounts.Nodes.Add(node);
                    }
                }
                DecorateNodes(treeViewChartOfAccounts.Nodes);
                // _maximize chooses between collapsing and expanding the whole tree and sets the
                // matching image on the button.
                if (_maximize)
                {
                    treeViewChartOfAccounts.CollapseAll();
                    btnCopySelectedAccount.Image = Properties.Resources.Colapse24x24;
                }
                else
                {
                    treeViewChartOfAccounts.ExpandAll();
                    btnCopySelectedAccount.Image = Properties.Resources.Expand24x24;
                }
            }
            finally
            {
                // EndUpdate runs in finally so redrawing resumes even if building the nodes
                // throws.
                treeViewChartOfAccounts.EndUpdate();
            }
        }

        private async Task ResetFiltersAsync()
        {
            // The flag stays set while the controls are changed and is cleared in finally, so
            // RefreshViewAsync runs only after it is false again.
            _isRefreshing = true;
            try
            {
                baseToolbar.TxtLiveSearch.Text = string.Empty;
                cmbLevelFilter.SelectedIndex = 0;
                _selectedNodeId = 0;
                // The first level item whose text starts with the given prefix is selected,
                // falling back to index 0 when none match, and the level filter becomes 1. An
                // empty list leaves both untouched.
                if (baseToolbar.CmbLevel.Items.Count > 0)
                {
                    int selectedIndex = 0;
                    for (int i = 0; i < baseToolbar.CmbLevel.Items.Count; i++)
                    {
                        string item = baseToolbar.CmbLevel.Items[i]?.ToString();
                        if (!string.IsNullOrEmpty(item) && item.StartsWith(Strings.A(54432)))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                    baseToolbar.CmbLevel.SelectedIndex = selectedIndex;
                    _selectedLevelFilter = 1;
                }
            }
            finally
            {
                _isRefreshing = false;
            }
            await RefreshViewAsync();
        }

        private async Task InitializeToolbarAsync()
        {
            // Each call subscribes the handlers again, so a second call would make every handler
            // run twice per event.
            baseToolbar.AddClicked += Toolbar_AddClicked;
            baseToolbar.DeleteClicked += Toolbar_DeleteClicked;
            baseToolbar.ViewClicked += Toolbar_ViewClicked;
            baseToolbar.EditClicked += Toolbar_EditClicked;
            baseToolbar.RefreshClicked += Toolbar_RefreshClicked;
            baseToolbar.ToPDFClicked += Toolbar_ToPDFClicked;
            baseToolbar.ToExcelClicked += Toolbar_ToExcelClicked;
            baseToolbar.LiveSearchChanged += Toolbar_LiveSearchChanged;
            baseToolbar.CancelSearchClicked += Toolbar_CancelSearchClicked;
            baseToolbar.ExitClicked += Toolbar_ExitClicked;
            baseToolbar.CmbLevelIndexChanged += Toolbar_CmbLevelIndexChanged;
            baseToolbar.CmbLevel.Width = 130;
            await baseToolbar.AutoHideUnusedButtonsAsync();
        }
    }
}
