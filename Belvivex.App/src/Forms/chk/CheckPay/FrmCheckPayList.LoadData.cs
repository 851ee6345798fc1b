/*
 * Loads the check-payment list into the grid, filtered by a free-text search and a status, and
 * cancels any load still running. Each call puts its own token source into the shared
 * _listReloadCts, disables and clears the grid, shows a marquee progress bar, and queries the
 * database without change tracking. It then maps the rows to view models and binds them as a
 * sortable list. Cancellation is ignored without a message; other errors are shown and logged.
 * Only the call that still owns the shared token source re-enables the grid and hides the progress
 * bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Chk;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.chk.CheckPay;

public partial class FrmCheckPayList : BaseForm
{
    /// <summary>
    /// Null arguments are read from the filter bar. A status of 0, which is also used when no
    /// status item is selected, applies no status filter.
    /// </summary>
    private async Task LoadDataAsync(string searchText = null, long? statusId = null)
    {
        // Cancelling the previous load makes its pending awaits throw OperationCanceledException,
        // so an older, slower query cannot overwrite the grid after a newer one has started.
        _listReloadCts?.Cancel();
        var loadCts = new CancellationTokenSource();
        _listReloadCts = loadCts;
        var loadToken = loadCts.Token;

        if (searchText == null) searchText = _filterBar.TxtLiveSearch.Text;
        if (statusId == null) statusId = (_filterBar.CmbSelectType.SelectedItem as CheckStatusDto)?.Id ?? 0;

        if (!IsDisposed)
        {
            DgvList.Enabled = false;
            DgvList.DataSource = null;
        }

        FrmMain.ShowMarqueeProgress(true, ProgressMessages.Load);
        // Yielding lets pending UI messages run, so the cleared grid and the progress bar appear
        // before the query work starts.
        await Task.Yield();

        try
        {
            List<CheckPayListItemViewModel> vms;
            await using var ctx = await _dbContextFactory.CreateDbContextAsync(loadToken);
            var queryable = ctx.CheckPays
                .AsNoTracking()
                .AsQueryable();

            if (!string.IsNullOrWhiteSpace(searchText))
            {
                searchText = searchText.Trim();

                // When the text parses as a whole number, such as "1052", rows whose check page
                // serial number equals 1052 also match, besides the substring matches on the text
                // fields.
                if (long.TryParse(searchText, out var pageSerial))
                {
                    queryable = queryable.Where(x =>
                        x.CheckPage.PageSerialNo == pageSerial ||
                        x.Description.Contains(searchText) ||
                        x.DocReason.Contains(searchText) ||
                        x.CustomField1.Contains(searchText) ||
                        x.CustomField2.Contains(searchText) ||
                        x.CustomField3.Contains(searchText)
                    );
                }
                else
                {
                    queryable = queryable.Where(x =>
                        x.Description.Contains(searchText) ||
                        x.DocReason.Contains(searchText) ||
                        x.CustomField1.Contains(searchText) ||
                        x.CustomField2.Contains(searchText) ||
                        x.CustomField3.Contains(searchText)
                    );
                }
            }

            if (statusId > 0)
            {
                queryable = queryable.Where(x => x.CheckPayStatusTypeId == statusId);
            }
            // Cancellation is checked before the query, after it, and after mapping, so a
            // superseded load stops at the next stage instead of finishing its work.
            loadToken.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus(ProgressMessages.LoadQuery);
            // Projecting to an anonymous type limits the SQL to the listed columns. Ordering by
            // due date puts the earliest due checks first.
            var data = await queryable
                .OrderBy(x => x.DueDate)
                .Select(x => new
                {
                    x.Id,
                    PersonFloatAccountId = x.FloatAccount.Id,
                    PersonId = x.FloatAccount.PersonId,
                    PersonFloatAccountName = x.FloatAccount.Name,
                    PersonFloatAccountCode = x.FloatAccount.Code,
                    x.DocDate,
                    x.DueDate,
                    x.Amount,
                    PageSerialNo = x.CheckPage.PageSerialNo.ToString(),
                    x.SayyadiId,
                    x.CheckPayStatusTypeId,
                    x.DocReason,
                    x.Description,
                    x.CustomField1,
                    x.CustomField2,
                    x.CustomField3
                })
                .ToListAsync(loadToken);

            loadToken.ThrowIfCancellationRequested();
            // The form may have closed during the await, so every UI update is guarded by
            // IsDisposed.
            if (!IsDisposed)
            {
                FrmMain.SetProgressStatus(ProgressMessages.LoadQueryDone);
                vms = data.Select(x => new CheckPayListItemViewModel(
                    x.Id,
                    x.PersonFloatAccountId,
                    x.PersonId,
                    x.PersonFloatAccountName,
                    x.PersonFloatAccountCode,
                    x.DocDate,
                    x.DueDate,
                    x.Amount,
                    x.PageSerialNo,
                    x.SayyadiId,
                    x.CheckPayStatusTypeId,
                    x.DocReason,
                    x.Description,
                    x.CustomField1,
                    x.CustomField2,
                    x.CustomField3)).ToList();
                loadToken.ThrowIfCancellationRequested();
                if (!IsDisposed)
                {
                    FrmMain.SetProgressStatus(ProgressMessages.LoadQueryMapDone);

                    DgvList.DataSource = new SortableBindingList<CheckPayListItemViewModel>(vms);
                    ThemeManager.SetupAlternatingRows(DgvList, CurrentTheme);
                    DgvList.ClearSelection();
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
                CustomMessageBox.Show(FrmMessages.ProblemMessage + ex.Message, TitleMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
        finally
        {
            // A newer call will already have replaced _listReloadCts, so only the latest load
            // restores the grid and progress state. A superseded load only disposes its own token
            // source.
            if (ReferenceEquals(_listReloadCts, loadCts))
            {
                _listReloadCts = null;
                if (!IsDisposed)
                    DgvList.Enabled = true;
                FrmMain.ShowMarqueeProgress(false, UiMessages.Ready);
            }

            loadCts.Dispose();
        }
    }
}
