/*
 * Builds the settlement form's working lists of unsettled invoices and unused payment sources, and
 * reruns the whole load when a date filter changes. LoadWorkingDataAsync refills the invoice list
 * from its cache and queries sources from the database only when the cached sources cannot serve
 * the selected invoice. RequeryAsync cancels any earlier run, reloads combos and grids, restores
 * the previously selected invoice, then refreshes source totals.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

public partial class FrmSettlementAllocationManager : BaseForm
{
    // ==========================================
    // آبجکت‌های ایمن برای فیلتر
    // ==========================================
    private class FilterYears
    {
        public string? BaseYear { get; set; }
        public string? FiscalYear { get; set; }
        public string? Si { get; set; }
        public bool IsManagement { get; set; }
        public bool IsAccounting { get; set; }
        public long? CompanyId { get; set; }
    }

    private class FilterIds
    {
        public long? SaleType { get; set; }
        public long? PersonType { get; set; }
    }

    private void ApplyFromDateSafely(string value)
    {
        _toolbar.TxtFromDate.Text = value;
        // The async requery is started through RunSafe under this method's name, so the date text
        // is already set when it reads the filters.
        EventHandlerExtensions.RunSafe(() => RequeryAsync(), nameof(ApplyFromDateSafely));
    }

    private void ApplyToDateSafely(string value)
    {
        _toolbar.TxtToDate.Text = value;
        EventHandlerExtensions.RunSafe(() => RequeryAsync(), nameof(ApplyToDateSafely));
    }

    // ==========================================
    // 🚀 متدهای مشترک
    // ==========================================

    private async Task LoadWorkingDataAsync(CancellationToken cancellationToken)
    {
        _unsettledInvoices = CloneUnsettledInvoices(_unsettledInvoicesCache);
        // With no invoices nothing is queried and the source list is simply emptied.
        if (!_unsettledInvoices.Any())
        {
            _unusedSources = new List<UnusedSourceViewModel>();
            return;
        }

        // Falls back to the first invoice when the preferred one is gone, which guarantees the
        // First lookup below finds a match.
        if (!_unsettledInvoices.Any(item => item.InvoiceId == _preferredInvoiceId))
        {
            _preferredInvoiceId = _unsettledInvoices.First().InvoiceId;
        }

        var selectedInvoice = _unsettledInvoices.First(item => item.InvoiceId == _preferredInvoiceId);

        // Only the first cached source's account is compared. E.g. cache for account 7, selected
        // invoice on account 9, nothing pinned: reload; with a pinned source the cache is kept.
        var shouldReloadSources = _unusedSourcesCache == null || _unusedSourcesCache.Count == 0 ||
                                  (_pinnedSourceId == 0 &&
                                   _unusedSourcesCache.FirstOrDefault()?.PersonFloatAccountId != selectedInvoice.PersonFloatAccountId);

        if (shouldReloadSources)
        {
            await using var context = await _dbManager.CreateDbContextAsync(cancellationToken);
            _unusedSourcesCache = await GetUnusedSourcesForPersonAsync(context, selectedInvoice.PersonFloatAccountId);
        }

        _unusedSources = CloneUnusedSources(_unusedSourcesCache);
    }

    private async Task RequeryAsync()
    {
        if (_isLoading) return;

        // Cancelling the previous token makes an overlapping earlier requery stop at its next
        // cancellation check instead of overwriting newer results.
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = new CancellationTokenSource();
        var cancellationToken = _cts.Token;

        try
        {
            // Captured before the grids are rebuilt, since rebuilding loses the current row
            // selection.
            long? prevSelectedId = null;
            if (ProductGridView.SelectedRows.Count > 0 &&
                ProductGridView.SelectedRows[0].DataBoundItem is UnsettledInvoiceViewModel selectedInvoice)
            {
                prevSelectedId = selectedInvoice.InvoiceId;
            }

            SetInvoiceDetailsHeader();

            await LoadComboBoxDataAsync(cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            // The form may have closed while the combo data was loading.
            if (IsDisposed) return;

            InitializeInvoiceGridData();
            InitializePaySourcesGridData();

            if (prevSelectedId.HasValue)
            {
                SelectInvoiceById(prevSelectedId.Value);
            }

            StartPositionChangedTimer();
            await RefreshSourceTotalsAfterAllocationChangeAsync(cancellationToken, preserveInvoiceSelection: true);
        }
        catch (OperationCanceledException)
        {
            // ignored
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, nameof(RequeryAsync));
        }
    }

    private async Task SaveAndCloseAsync()
    {
        await SaveAllocationsAsync();

        if (!IsDisposed)
        {
            // Close only if saving did not already dispose the form.
            Close();
        }
    }
}
