/*
 * Keeps the chart-of-accounts list form's caption in step with the selected chart and branch,
 * opens the editor for the grid's current row, and reacts to branch changes. The branch handler
 * and UpdateFormTitle share DtyLastBranchId, which the handler sets before it reloads.
 * UpdateFormTitle also reads CfiyLastChartOfAccounts. Each database read uses its own short-lived
 * context from dbContextFactory. Failures are logged at low severity instead of being thrown.
 * ChartOfAccountsViewModel is the row type bound to the grid.
 */
using ClosedXML.Excel;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Belvivex.Core.Utilities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        private async Task UpdateFormTitle()
        {
            try
            {
                var title = "حساب بندی";
                var chartOfAccountName = "";

                // A chart id of zero or below skips the lookup. A failed lookup is logged here, so
                // the branch part is still added. For example, chart "X" and branch 5 give the
                // base text, then " - X", then " - " and the name of branch 5.
                if (CfiyLastChartOfAccounts > 0)
                {
                    try
                    {
                        using var dbContext = await dbContextFactory.CreateDbContextAsync();
                        var chartOfAccount = await dbContext.ChartOfAccounts
                            .FirstOrDefaultAsync(i => i.Id == CfiyLastChartOfAccounts);

                        if (chartOfAccount != null)
                        {
                            chartOfAccountName = " - " + chartOfAccount.Name;
                        }
                    }
                    catch (Exception ex)
                    {
                        await _errorService.LogErrorAsync(ex, ErrorType.Unexpected, ErrorSeverity.Low);
                    }
                }

                if (DtyLastBranchId.HasValue && DtyLastBranchId.Value > 0)
                {
                    var unitName = GetBranchName(DtyLastBranchId.Value);
                    chartOfAccountName += " - " + unitName;
                }

                // The awaits above can let the form close in the meantime, so the caption is set
                // only while the form is not disposed.
                if (!IsDisposed)
                {
                    this.Text = title + chartOfAccountName;
                }
            }
            catch (Exception ex)
            {
                await _errorService.LogErrorAsync(ex, ErrorType.Unexpected, ErrorSeverity.Low);
            }
        }

        private async Task EditSelectedChartOfAccountsAsync()
        {
            // If there is no current row, or the row is not bound to a ChartOfAccountsViewModel,
            // the method ends quietly.
            var viewModel = DgvChartOfAccounts.CurrentRow?.DataBoundItem as ChartOfAccountsViewModel;

            if (viewModel == null)
                return;

            // گرفتن ID از viewModel
            var userId = viewModel.Id;

            // Despite its name, userId holds the chart account's Id. Ids of zero or below are
            // never looked up.
            if (userId <= 0) return;

            try
            {
                using var dbContext = await dbContextFactory.CreateDbContextAsync();
                // Loads the entity fresh, with the users who inserted and updated it, instead of
                // passing the grid's view model to the editor.
                var chartOfAccount = await dbContext.ChartOfAccounts
                    .Include(i => i.InsertedByNavigation)
                    .Include(i => i.UpdatedByNavigation)
                    .FirstOrDefaultAsync(i => i.Id == userId);

                if (chartOfAccount != null && !IsDisposed)
                {
                    // The using declaration disposes the editor when the method exits, which is
                    // after ShowAsync completes.
                    using var editChartOfAccountForm = new FrmChartOfAccount(chartOfAccount, dbContextFactory, false, true);
                    await editChartOfAccountForm.ShowAsync(this); // استفاده از ShowAsync به جای ShowDialog
                }
            }
            catch (Exception ex)
            {
                await _errorService.LogErrorAsync(ex, ErrorType.Unexpected, ErrorSeverity.Low);
                return; // اضافه کردن return در صورت خطا
            }
        }

        private async Task CmbBranch_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Selection changes while DtyIsLoading is set are ignored, so changes made during
            // setup do not each start a reload.
            if (DtyIsLoading)
            {
                return;
            }

            if (DTY_Branch.SelectedItem is not null)
            {
                // The cast needs the combo's values to be boxed longs. The id is saved before the
                // reload so code running afterwards sees the new branch.
                DtyLastBranchId = (long)DTY_Branch.SelectedValue;
                await LoadChartOfAccountsAsync();
            }
        }
    }
}

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// A flat row for the accounts grid. The first group mirrors the stored chart fields, and the
    /// second holds text prepared for display.
    /// </summary>
    public class ChartOfAccountsViewModel
    {
        // فیلدهای اصلی
        public long Id { get; set; }
        public string Code { get; set; }
        public long SortIndex { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string NameEnglish { get; set; }
        public string Description { get; set; }
        public long? ParentId { get; set; }
        public int Level { get; set; }
        public string FullPath { get; set; }
        public bool IsActive { get; set; }
        public bool IsBalanceSheet { get; set; }
        public int? BalanceSheetType { get; set; }
        public bool IsIncomeStatement { get; set; }
        public int? IncomeStatementType { get; set; }
        public long? InsertedBy { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? InsertServerDateTime { get; set; }
        public DateTime? UpdateServerDateTime { get; set; }
        public int UpdateVersion { get; set; }
        public Guid UniqueId { get; set; }

        // فیلدهای نمایشی
        public int RowNumber { get; set; }
        public string PersianInsertDate { get; set; }
        public string PersianUpdateDate { get; set; }
        public string ParentName { get; set; }
        public string ParentCode { get; set; }
        public string LevelName { get; set; }        // برای نمایش نام سطح
        public string InsertedByUserName { get; set; }
        public string UpdatedByUserName { get; set; }
        public string BalanceSheetTypeName { get; set; }
        public string IncomeStatementTypeName { get; set; }
        public string IsActivePersian { get; set; }
        public string IsBalanceSheetPersian { get; set; }
        public string IsIncomeStatementPersian { get; set; }
    }
}
