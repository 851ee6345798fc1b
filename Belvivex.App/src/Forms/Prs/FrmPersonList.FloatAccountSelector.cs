/*
 * Lets the person list pick one of a person's float accounts and wires up the list toolbar.
 * OpenFloatAccountSelectorAsync first fetches the account type ids the current session user may
 * access. It then builds a query over that person's active accounts, limited to those types, and
 * hands it to the shared selector dialog, returning the chosen entity or null. SetupFormAsync
 * attaches the form's handlers to the toolbar events and labels the two filter combos.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPersonList : BaseForm
    {
        /// <summary>
        /// Returns null when the user has no accessible types or when the person has no matching
        /// account; otherwise it returns the selector's result.
        /// </summary>
        private async Task<FloatAccounts?> OpenFloatAccountSelectorAsync(long personId)
        {
            // The context lives until this method returns, so the query handed to the selector
            // stays usable while the dialog is awaited; disposing it earlier would break that
            // query.
            await using var ctx1 = await _dbFactory.CreateDbContextAsync();

            // The ids are materialised into a list so that Contains below is translated by EF Core
            // into an IN over them; an empty list stops here with a warning instead of running a
            // query that cannot match.
            var qtypeIds = (await Dtos.Session.FloatAccountPermission
                           .GetAccessibleTypeIdsByCodeAsync(Dtos.Session.Current.UserId, "1")).ToList();
            if (!qtypeIds.Any())
            {
                CustomMessageBox.Show(
                    "هیچ نوع تنخواه قابل دسترسی برای کاربر فعلی یافت نشد.",
                    "پیام",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // Person is included twice so that both Province and County are loaded through
            // ThenInclude; inactive accounts and accounts of inactive persons are filtered out.
            var qry = ctx1.Set<FloatAccounts>()
               .Include(w => w.Person)
               .ThenInclude(w => w.Province)
               .Include(w => w.Person)
               .ThenInclude(w => w.County)
               .Where(w => w.PersonId == personId &&
                           w.Person.IsActive &&
                           w.IsActive &&
                           qtypeIds.Contains(w.FloatAccountTypeId));

            // This runs as a separate database round trip so the user gets a message instead of an
            // empty selector dialog.
            if (!await qry.AnyAsync())
            {
                CustomMessageBox.Show(
                    "هیچ تنخواهی با نوع قابل دسترس برای این شخص یافت نشد",
                    "پیام",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            // The Id is passed as a string value, while Name serves for both display and free-text
            // search, and secondary filters are turned off.
            return await SelectorService.ShowSelectorAsync(
                query: qry,
                title: "انتخاب تنخواه",
                displayExpr: x => x.Name,
                valueExpr: x => x.Id.ToString(),
                searchAllExpr: x => x.Name,
                hasSecondaryFilters: false,
                extraVisibleProps:
                [
                    new ExtraProperty<FloatAccounts>
                    {
                        // Each extra column shows "-" when its value, or the related province or
                        // county, is null.
                        ColumnName = "کد",
                        Expression = x => x.Code ?? "-"
                    },
                    new ExtraProperty<FloatAccounts>
                    {
                        ColumnName = "شخص",
                        Expression = x => x.Person.Name ?? "-"
                    },
                    new ExtraProperty<FloatAccounts>
                    {
                        ColumnName = "استان",
                        Expression = x => x.Person.Province != null ? x.Person.Province.Name : "-"
                    },
                    new ExtraProperty<FloatAccounts>
                    {
                        ColumnName = "شهرستان",
                        Expression = x => x.Person.County != null ? x.Person.County.Name : "-"
                    },
                    new ExtraProperty<FloatAccounts>
                    {
                        ColumnName = "تلفن همراه",
                        Expression = x => x.Person.MobileNumber ?? "-"
                    }
                ]
            );
        }

        /// <summary>
        /// Handlers are attached with +=, so calling this more than once would attach every handler
        /// again and make each one fire repeatedly.
        /// </summary>
        private async Task SetupFormAsync()
        {
            _listToolbar.CmbSelectTypeIndexChanged += OnSelectTypeIndexChanged;
            _listToolbar.LblSelectType.Text = @"فیلتر بر اساس استان";

            _listToolbar.CmbSelectType2IndexChanged += OnSelectType2IndexChanged;
            _listToolbar.LblSelectType2.Text = @"فیلتر بر اساس شهرستان";

            _listToolbar.AddClicked += OnAddClicked;
            _listToolbar.DeleteClicked += OnDeleteClicked;
            _listToolbar.ViewClicked += OnViewClicked;
            _listToolbar.FromExcelClicked += OnFromExcelClicked;
            _listToolbar.EditClicked += OnEditClicked;
            _listToolbar.RefreshClicked += OnRefreshClicked;
            _listToolbar.ProfileViewClicked += OnProfileViewClicked;
            _listToolbar.PersonWorkSheetClicked += OnPersonWorkSheetClicked;
            _listToolbar.ToPDFClicked += OnToPDFClicked;
            _listToolbar.ToExcelClicked += OnToExcelClicked;
            _listToolbar.LiveSearchChanged += OnLiveSearchChanged;
            _listToolbar.CancelSearchClicked += OnCancelSearchClicked;
            _listToolbar.ExitClicked += OnExitClicked;

            // This is awaited only after every handler above has been attached.
            await _listToolbar.AutoHideUnusedButtonsAsync();
        }
    }
}
