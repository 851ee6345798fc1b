/*
 * Connects the chart-of-accounts list form's UI events to its work and turns account entities into
 * grid rows. Some event handlers call a method directly, while others pass a small Task-returning
 * wrapper to EventHandlerExtensions.RunSafe. A maps one account to a ChartOfAccountsViewModel with
 * display text. b opens the new-account dialog and reloads through D when the user confirms. C and
 * OnLiveSearchTextChangedAsync share the BMR flag, so clearing the search box reloads only through
 * C's own call to D.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;


namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        private void E(object? sender, EventArgs? args)
        {
            // RunSafe receives the Task-returning wrapper O instead of an async void body, and f,
            // G and H follow the same shape.
            EventHandlerExtensions.RunSafe(this.O);
        }

        private Task O()
        {
            return this.G();
        }

        private void e(object? sender, EventArgs? args)
        {
            this.g();
        }

        private void F(object? sender, EventArgs? args)
        {
            this.H();
        }

        private void f(object? sender, EventArgs? args)
        {
            EventHandlerExtensions.RunSafe(this.o);
        }

        private Task o()
        {
            return this.h();
        }

        private void G(object? sender, EventArgs? args)
        {
            EventHandlerExtensions.RunSafe(this.P);
        }

        private Task P()
        {
            return this.I();
        }

        private void g(object? sender, EventArgs? args)
        {
            this.i();
        }

        private void H(object? sender, EventArgs? args)
        {
            EventHandlerExtensions.RunSafe(this.p);
        }

        private Task p()
        {
            return this.J();
        }

        /// <summary>
        /// Builds one grid row from an entity. The index is the zero-based position in the loaded
        /// list, so RowNumber starts at 1: index 0 gives row 1.
        /// </summary>
        private ChartOfAccountsViewModel A(ChartOfAccounts account, int index)
        {
            var viewModel = new ChartOfAccountsViewModel
            {
                Id = account.Id,
                Code = account.Code,
                SortIndex = account.SortIndex,
                Key = account.Key,
                Name = account.Name,
                NameEnglish = account.NameEnglish,
                Description = account.Description,
                ParentId = account.ParentId,
                Level = account.Level,
                FullPath = account.FullPath,
                IsActive = account.IsActive,
                IsBalanceSheet = account.IsBalanceSheet,
                BalanceSheetType = account.BalanceSheetType,
                IsIncomeStatement = account.IsIncomeStatement,
                IncomeStatementType = account.IncomeStatementType,
                InsertedBy = account.InsertedBy,
                UpdatedBy = account.UpdatedBy,
                InsertServerDateTime = account.InsertServerDateTime,
                UpdateServerDateTime = account.UpdateServerDateTime,
                UpdateVersion = account.UpdateVersion,
                UniqueId = account.UniqueId,
                RowNumber = index + 1,
                PersianInsertDate = DateTimeHelper.ToPersianDate(account.InsertServerDateTime),
                PersianUpdateDate = DateTimeHelper.ToPersianDate(account.UpdateServerDateTime),
            };
            // Indents the parent name by four spaces for each level beyond 2, so Level 3 gives 4
            // spaces and Level 4 gives 8. An account with a parent needs a Level of at least 2,
            // because a negative count makes the string constructor throw. Accounts without a
            // parent get an empty name.
            viewModel.ParentName = account.Parent != null ? ((new string(' ', (account.Level - 2) * 4)) + account.Parent.Name) : "";
            viewModel.ParentCode = account.Parent != null ? account.Parent.Code : "";
            viewModel.LevelName = this.A(account.Level);
            viewModel.InsertedByUserName = account.InsertedByNavigation?.Name ?? "";
            viewModel.UpdatedByUserName = account.UpdatedByNavigation?.Name ?? "";

            // An unset nullable enum column maps to an empty string. Otherwise the value is
            // widened to long for the description lookup.
            viewModel.BalanceSheetTypeName = account.BalanceSheetType == null ? "" : AppEnumHelper.GetDescription<AppEnums.BalanceSheetType>((long)account.BalanceSheetType.Value);
            viewModel.IncomeStatementTypeName = account.IncomeStatementType == null ? "" : AppEnumHelper.GetDescription<AppEnums.IncomeStatementType>((long)account.IncomeStatementType.Value);

            viewModel.IsActivePersian = account.IsActive ? "" : "";
            viewModel.IsBalanceSheetPersian = account.IsBalanceSheet ? "" : "";
            viewModel.IsIncomeStatementPersian = account.IsIncomeStatement ? "" : "";
            return viewModel;
        }

        private Task Q()
        {
            return this.D();
        }

        private Task q()
        {
            return this.K();
        }
        private async Task b()
        {
            // The new account starts active with an empty code and name, and records the signed-in
            // user as its creator.
            var frm = await FormDialogHelper.ShowDialogAsync(
                new FrmChartOfAccount(
                    new ChartOfAccounts
                    {
                        Code = "",
                        Name = "",
                        IsActive = true,
                        InsertedBy = Session.Current.UserId,
                    },
                    this.BMp,
                    true,
                    false
                ),
                this
                );

            // The list form may have been closed while the dialog was awaited, so it reloads only
            // if it is still alive and the user confirmed.
            if (frm == DialogResult.OK && !this.IsDisposed)
                await this.D();
        }
        private async Task C()
        {
            // While BMR is set, OnLiveSearchTextChangedAsync skips its reload, so clearing the box
            // in code does not start one. The finally block resets the flag even if the assignment
            // throws, or live search would stay switched off.
            this.BMR = true;
            try
            {
                this.BMs.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                this.BMR = false;
            }

            // A single reload runs after the flag is cleared, instead of a second one coming from
            // the text change.
            await this.D();
        }
        private async Task OnLiveSearchTextChangedAsync()
        {
            // When C clears the box it sets BMR, so this returns early and leaves the reload to C.
            if (this.BMR)
                return;

            // c runs before D on every search-text change that is not suppressed.
            this.c();
            await this.D();
        }
    }
}
