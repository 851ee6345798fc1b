/*
 * Loads chart-of-accounts rows into the form's grid. The database query is narrowed by the
 * selected level, the selected tree node's top-level code branch and the toolbar's live-search
 * text. The rows are then sorted in memory and wrapped as view models in a sortable binding list.
 * The cancellation token is checked around the query, and the form's disposal state is checked
 * before the grid is touched.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        private async Task LoadAccountsAsync(CancellationToken ct = default)
        {
            // A new context is created for each load and disposed when the method returns.
            await using var dbContext = await _dbContextFactory.CreateDbContextAsync(ct);
        
            var query = dbContext.ChartOfAccounts
                .Include(x => x.Parent)
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .AsQueryable();
        
            // A null, zero or negative level means no level filter.
            if (_selectedLevelFilter.HasValue && _selectedLevelFilter.Value > 0)
            {
                query = query.Where(x => x.Level == this._selectedLevelFilter.Value);
            }
        
            if (_selectedNodeId > 0)
            {
                var parent = await dbContext.ChartOfAccounts.FirstOrDefaultAsync(x => x.Id == _selectedNodeId, ct);
                if (parent != null)
                {
                    // Only the first dash-separated segment is kept, so node "12-3" yields "12"
                    // and the filter matches "12" and every code starting "12-".
                    string parentCode = parent.Code.Contains('-') ? parent.Code.Split('-')[0] : parent.Code;
                    query = query.Where(x => x.Code == parentCode || x.Code.StartsWith(parentCode + "-"));
                }
            }
        
            string searchText = baseToolbar.TxtLiveSearch.Text.Trim();
            // Whitespace-only input is trimmed to empty and skips the search filter.
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                query = query.Where(x =>
                    x.Name.Contains(searchText) ||
                    x.Description.Contains(searchText) ||
                    x.Code.Contains(searchText) ||
                    x.FullPath.Contains(searchText) ||
                    x.NameEnglish.Contains(searchText) ||
                    x.Key.Contains(searchText) ||
                    (x.Parent != null && x.Parent.Name.Contains(searchText)));
            }
        
            ct.ThrowIfCancellationRequested();
        
            var results = await query.ToListAsync(ct);
            
            ct.ThrowIfCancellationRequested();
        
            // The awaits above may finish after the form has closed, so binding is skipped then.
            if (!IsDisposed)
            {
                // Sorting happens after materialization because a custom comparer cannot be
                // translated into SQL.
                var sortedData = results.OrderBy(x => x.Code, new DashSeparatedNumberComparer()).ToList();
                
                // The index passed is each row's position in the sorted order.
                var viewModels = sortedData.Select((u, i) => new ChartOfAccountsViewModel(u, i)).ToList();
        
                var bindingList = new Utilities.Helpers.SortableBindingList<ChartOfAccountsViewModel>(viewModels);
        
                if (!IsDisposed)
                {
                    dataGridViewChartOfAccounts.DataSource = bindingList;
                    ThemeManager.SetupAlternatingRows(dataGridViewChartOfAccounts, CurrentTheme);
                    dataGridViewChartOfAccounts.ClearSelection();
                }
            }
        }
    }
}
