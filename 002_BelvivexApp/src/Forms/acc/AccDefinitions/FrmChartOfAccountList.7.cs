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
        private async Task LoadChartOfAccountsAsync(CancellationToken cancellationToken)
        {
            await using DBContext context = await contextFactory.CreateDbContextAsync(cancellationToken);
            IQueryable<ChartOfAccounts> q = context.ChartOfAccounts.Include((ChartOfAccounts x) => x.Parent).AsQueryable();
            // A null or zero level means all levels.
            if (selectedLevel.HasValue && selectedLevel.Value > 0)
            {
                q = from x in q
                    where x.Level == selectedLevel.Value
                    select x;
            }
            if (parentId > 0)
            {
                ChartOfAccounts parentAccount = await context.ChartOfAccounts.FirstOrDefaultAsync((ChartOfAccounts x) => x.Id == parentId, cancellationToken);
                // An unknown parent id applies no parent filter at all.
                if (parentAccount != null)
                {
                    // The dash keeps sibling codes that share a prefix out: with parent path 1-1,
                    // the path 1-10 does not match but 1-1-3 does. The parent itself is kept by
                    // its Id.
                    q = from x in q
                        where x.FullPath.StartsWith(parentAccount.FullPath + "-") || x.Id == parentId
                        select x;
                }
            }
            string keyword = listToolbar.TxtLiveSearch.Text.Trim();
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                q = from x in q
                    where x.Name.Contains(keyword) || x.Description.Contains(keyword) || x.Code.Contains(keyword) || x.FullPath.Contains(keyword) || (x.Parent != null && x.Parent.Name.Contains(keyword))
                    select x;
            }
            cancellationToken.ThrowIfCancellationRequested();
            List<ChartOfAccounts> data = await q.ToListAsync(cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            // The form may have closed while the query ran. Touching its controls then would fail.
            if (base.IsDisposed)
            {
                return;
            }
            // The sort sets the order of the roots and of each parent's children.
            List<ChartOfAccounts> flat = data.OrderBy((ChartOfAccounts x) => x.FullPath, new DashSeparatedNumberComparer()).ToList();
            TreevChartOfAccounts.BeginUpdate();
            try
            {
                TreevChartOfAccounts.Nodes.Clear();
                // Nodes are built in a first pass so that a child can attach to its parent even
                // when it comes earlier in the list.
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
                    // An account whose parent was filtered out, or that has no parent, becomes a
                    // highlighted root. So a filtered result still shows every row.
                    if (item.ParentId.HasValue && map.ContainsKey(item.ParentId.Value))
                    {
                        map[item.ParentId.Value].Nodes.Add(node);
                    }
                    else
                    {
                        node.NodeFont = Session.FontBig;
                        node.BackColor = Session.CurrentTheme.WarningBackColor;
                        TreevChartOfAccounts.Nodes.Add(node);
                    }
                }
                DecorateNodes(TreevChartOfAccounts.Nodes);
                if (isExpanded)
                {
                    TreevChartOfAccounts.CollapseAll();
                    BtnExpandColapse.Image = Resources.Colapse24x24;
                }
                else
                {
                    TreevChartOfAccounts.ExpandAll();
                    BtnExpandColapse.Image = Resources.Expand24x24;
                }
            }
            finally
            {
                // Runs even on failure, so the tree never stays frozen without redraws.
                TreevChartOfAccounts.EndUpdate();
            }
        }

        private async Task ResetFiltersAsync()
        {
            // The flag is raised only while the controls change, and it is cleared even on
            // failure. The reload happens once, afterwards.
            isResetting = true;
            try
            {
                listToolbar.TxtLiveSearch.Text = string.Empty;
                CmbParentAccount.SelectedIndex = 0;
                parentId = 0;
                if (listToolbar.CmbLevel.Items.Count > 0)
                {
                    // Falls back to the first item when no entry matches.
                    int selectedIndex = 0;
                    for (int i = 0; i < listToolbar.CmbLevel.Items.Count; i++)
                    {
                        string item = listToolbar.CmbLevel.Items[i]?.ToString();
                        if (!string.IsNullOrEmpty(item) && item.StartsWith(Strings.A(54432)))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                    listToolbar.CmbLevel.SelectedIndex = selectedIndex;
                    selectedLevel = 1;
                }
            }
            finally
            {
                isResetting = false;
            }
            await LoadDataAsync();
        }

        private async Task InitializeToolbarAsync()
        {
            listToolbar.AddClicked += Toolbar_AddClicked;
            listToolbar.DeleteClicked += Toolbar_DeleteClicked;
            listToolbar.ViewClicked += Toolbar_ViewClicked;
            listToolbar.EditClicked += Toolbar_EditClicked;
            listToolbar.RefreshClicked += Toolbar_RefreshClicked;
            listToolbar.ToPDFClicked += Toolbar_ToPDFClicked;
            listToolbar.ToExcelClicked += Toolbar_ToExcelClicked;
            listToolbar.LiveSearchChanged += Toolbar_LiveSearchChanged;
            listToolbar.CancelSearchClicked += Toolbar_CancelSearchClicked;
            listToolbar.ExitClicked += Toolbar_ExitClicked;
            listToolbar.CmbLevelIndexChanged += Toolbar_CmbLevelIndexChanged;
            listToolbar.CmbLevel.Width = 130;
            await listToolbar.AutoHideUnusedButtonsAsync();
        }
    }
}
