/*
 * Handles the settlement allocation form's load, shown, filter and refresh events. Loading runs
 * initialization and a view-permission check. Once the form is shown, it pulls data through
 * ExecutePollingAsync and then applies client filters to the lists that call stored. A refresh
 * reloads for the selected invoice row. Polling shares one cancellation source, so each new
 * default-token call cancels the previous load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using static Belvivex.App.Dtos.Session;
using Belvivex.Core.Data;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Logger;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

public partial class FrmSettlementAllocationManager : BaseForm
{
    private async Task BtnFilter_Click(object? sender, EventArgs e)
    {
        try
        {
            // The flag stays raised only while the controls are reset; finally lowers it even if a
            // setter throws.
            _isPopulatingFilters = true;
            FilterPanel.TxtLiveSearch.Text = string.Empty;
            FilterPanel.TxtFromDate.Text = string.Empty;
            FilterPanel.TxtToDate.Text = string.Empty;
            FilterPanel.CmbSelectType.SelectedIndex = 0;
            FilterPanel.ChkShowItem.Checked = false;
            FilterPanel.ChkShowItem2.Checked = false;
            FilterPanel.ChkShowItem3.Checked = false;
        }
        finally
        {
            _isPopulatingFilters = false;
        }

        // The timer is stopped so filtering here runs once, directly, on the cleared criteria.
        SearchTimer.Stop();
        await ApplyClientFiltersAsync();
    }

    private async Task BtnClearFilter_Click(object? sender, EventArgs e)
    {
        // Only the from-date is cleared; the other filter controls keep their values.
        FilterPanel.TxtFromDate.Text = string.Empty;
        await ApplyClientFiltersAsync();
    }

    private async Task FrmSettlementAllocationManager_Load(object? sender, EventArgs e)
    {
        try
        {
            await InitializeFormAsync();
            // The permission check runs after initialization, so a denied user still waits for
            // InitializeFormAsync before the form disables and closes.
            if (!PermissionService.Check(AppPermissions.View))
            {
                Enabled = false;
                if (!IsDisposed) CustomMessageBox.Show("شما مجوز مشاهده گزارش خلاصه تسویه فاکتورهای خرید را ندارید.", "محدودیت دسترسی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (!IsDisposed) Close();
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error on Load Form FrmSettlementAllocationManager");
            // The error box is shown only when a window handle exists; Close still runs if the
            // form is not disposed.
            if (!IsDisposed && IsHandleCreated) CustomMessageBox.Show("خطا در بارگذاری فرم: " + ex.Message, "خطای سیستمی", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (!IsDisposed) Close();
        }
    }

    private async Task BtnRefresh_Click(object? sender, EventArgs e)
    {
        PrepareRefresh();
        // Nothing reloads unless a row is selected and bound to an UnsettledInvoiceViewModel.
        if (TaxSourceDgv.SelectedRows.Count > 0 && TaxSourceDgv.SelectedRows[0].DataBoundItem is UnsettledInvoiceViewModel selectedSource)
        {
            _selectedSettlementId = selectedSource.InvoiceId;
            await ExecutePollingAsync(default, true);
        }
    }

    private async Task ExecutePollingAsync(CancellationToken cancellationToken = default)
    {
        // CancellationToken.None equals default, so passing it also cancels and replaces the
        // shared source, abandoning any earlier load still running.
        if (cancellationToken == default)
        {
            _pollingCts?.Cancel();
            _pollingCts?.Dispose();
            _pollingCts = new CancellationTokenSource();
            cancellationToken = _pollingCts.Token;
        }

        if (!IsDisposed)
        {
            // Both grids stay disabled during the load; finally re-enables them on success,
            // cancellation or error.
            TaxSourceDgv.Enabled = false;
            LinkTaxRulesDgv.Enabled = false;
        }

        try
        {
            DBContext dbContext = await _contextFactory.CreateDbContextAsync(cancellationToken);
            // A fresh context is created for each load and disposed when the try block exits.
            await using var _ = dbContext;
            List<UnsettledInvoiceViewModel> newSources = await GetDataSourcesAsync(dbContext);
            _allUnsettledInvoices = newSources;
            // A selected destination id wins; otherwise the first source's PersonFloatAccountId is
            // used when positive. If neither applies, _allUnusedSources keeps its previous list.
            if (_selectedDestinationId > 0)
                _allUnusedSources = await GetDataDestinationsAsync(dbContext, _selectedDestinationId);
            else if (newSources.Any() && newSources.First().PersonFloatAccountId > 0)
                _allUnusedSources = await GetDataDestinationsAsync(dbContext, newSources.First().PersonFloatAccountId);
        }
        catch (OperationCanceledException)
        {
            // Polling was interrupted due to concurrency control
        }
        catch (Exception ex)
        {
            string exMsg = $"خطا در فراخوانی اطلاعات مالیاتی. فاکتور درخواستی: {_selectedDestinationId}, رول فاکتور مالیاتی: {_requestId}";
            AppLogger.LogError(ex, exMsg);
            if (!IsDisposed)
                CustomMessageBox.Show("در بروزرسانی اطلاعات جدول مالیاتی خطایی رخ داده است: " + ex.Message, "خطای سیستمی", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            if (!IsDisposed)
            {
                TaxSourceDgv.Enabled = true;
                LinkTaxRulesDgv.Enabled = true;
            }
        }
    }

    private async Task FrmSettlementAllocationManager_Shown(object? sender, EventArgs e)
    {
        // The permission is checked again here because Shown can still fire after Load has asked
        // the form to close.
        if (!PermissionService.Check(AppPermissions.View))
        {
            if (!IsDisposed) Close();
            return;
        }

        // Data must be loaded before the client filters are applied to it.
        await ExecutePollingAsync();
        await ApplyClientFiltersAsync();
    }
}
