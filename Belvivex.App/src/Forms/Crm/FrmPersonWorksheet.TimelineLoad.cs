/*
 * Builds a newest-first timeline for the worksheet's accounts from account history and journal
 * voucher lines, then hands it to K for display. H runs the whole load. It cancels any earlier run
 * through the shared azl token source, disables and clears azp, shows progress, and awaits two A
 * overloads in turn. Their results are merged into azL. Only the run that still owns azl restores
 * the UI when it ends, so overlapping loads do not undo each other's state.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Crm;

public partial class FrmPersonWorksheet : BaseForm
{
    private async Task H()
    {
        // Cancelling the previous source makes an older run stop at its next token check; from
        // here on, azl identifies this run as the current one.
        azl?.Cancel();
        CancellationTokenSource _cts = new();
        azl = _cts;
        CancellationToken _token = _cts.Token;

        // The form can already be closed, in which case its controls are left untouched.
        if (!IsDisposed)
        {
            azp.Enabled = false;
            azp.DataSource = null;
        }

        FrmMain.ShowMarqueeProgress(true, LanguageManager.T("در حال بارگذاری گردش کار..."));
        // Yielding lets the caller continue and the progress indicator appear before any database
        // work starts.
        await Task.Yield();

        try
        {
            _token.ThrowIfCancellationRequested();
            List<long> _accountIdList = azk.Select(_ => _.AccountId).ToList();
            FrmMain.SetProgressStatus(LanguageManager.T("در حال بازیابی تاریخچه حساب‌ها..."));
            List<WorksheetTimelineItemViewModel> _timelineAccounts = await A(_token);
            _token.ThrowIfCancellationRequested();
            FrmMain.SetProgressStatus(LanguageManager.T("در حال بازیابی تاریخچه اسناد مالی..."));
            List<WorksheetTimelineItemViewModel> _timelineVouchers = await A(_accountIdList, _token);
            _token.ThrowIfCancellationRequested();
            // Closing the form during the awaits ends the load here without assigning azL or
            // calling K.
            if (IsDisposed)
            {
                return;
            }

            FrmMain.SetProgressStatus(LanguageManager.T("در حال تجمیع و مرتب‌سازی تایم‌لاین..."));
            // The two lists are concatenated and sorted by Date descending, so the newest entries
            // come first whichever query produced them.
            azL = _timelineAccounts.Concat(_timelineVouchers).OrderByDescending(_ => _.Date).ToList();
            _token.ThrowIfCancellationRequested();

            FrmMain.SetProgressStatus(LanguageManager.T("به‌روزرسانی نمایشگر تایم‌لاین..."));
            K();
            _token.ThrowIfCancellationRequested();
        }
        catch (OperationCanceledException)
        {
            // A cancelled or superseded run exits quietly; the finally block still runs.
            return;
        }
        catch (Exception _ex)
        {
            // The error box appears only while the form is open and this run is still the current
            // one, but the error is always logged.
            if (!IsDisposed && ReferenceEquals(azl, _cts))
            {
                CustomMessageBox.Show(LanguageManager.T("خطا در بارگذاری گردش کار: ") + _ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            AppLogger.LogError(_ex, LanguageManager.T("بارگذاری گردش کار حساب‌ها."));
        }
        finally
        {
            // A run replaced by a newer one leaves azp and the progress bar to that newer run.
            // Every run still disposes its own source.
            if (ReferenceEquals(azl, _cts))
            {
                azl = null;
                if (!IsDisposed)
                {
                    azp.Enabled = true;
                }

                FrmMain.ShowMarqueeProgress(false, LanguageManager.T("آماده"));
            }

            _cts.Dispose();
        }
    }

    private async Task<List<WorksheetTimelineItemViewModel>> A(List<long> accountIdList, CancellationToken ct)
    {
        List<WorksheetTimelineItemViewModel> _timeline = [];
        await using DBContext _db = await DbContextFactory.CreateAsync();

        // With no account ids there is nothing to match, so an empty list is returned without
        // querying.
        if (accountIdList.Count == 0)
        {
            return _timeline;
        }

        // Only voucher lines whose Account is in the id list are read, projected to the needed
        // columns and loaded without change tracking.
        var _voucherHistory = await _db.JVoucherDetail
            .Where(_ => accountIdList.Contains(_.Account))
            .Select(_ => new
            {
                _.uSN,
                _.Account,
                _.JVoucher.VoucherDate,
                _.JVoucher.Attach2,
                _.JVoucher.Attach1,
                _.Debit,
                _.Credit
            })
            .OrderByDescending(_ => _.VoucherDate)
            .AsNoTracking()
            .ToListAsync(ct);

        foreach (var _history in _voucherHistory)
        {
            // A null Attach2 or Attach1 yields an empty Title or Subtitle. SourceId keeps the
            // account and SubSourceId1 keeps the line's uSN.
            WorksheetTimelineItemViewModel _item = new()
            {
                Timestamp = _history.VoucherDate.Date,
                ItemType = LanguageManager.T("ثبت در سند مالی"),
                Title = _history.Attach2 != null ? $"{LanguageManager.T("شرح:")}: {_history.Attach2}" : string.Empty,
                Subtitle = _history.Attach1 != null ? $"{LanguageManager.T("ساختار سند:")}: {_history.Attach1}" : string.Empty,
                DebitAmount = _history.Debit,
                CreditAmount = _history.Credit,
                SourceId = _history.Account,
                SubSourceId1 = _history.uSN,
                RecordType = WorksheetRecordType.Voucher,
                PaymentStatus = WorksheetPaymentStatus.None,
                SettleStatus = WorksheetSettleStatus.None
            };
            _timeline.Add(_item);
        }

        return _timeline;
    }
}
