/*
 * Clears every filter-bar field without triggering filter handlers, then reloads the summary and
 * unsettled invoices, rebuilds and recolours the invoice grid, shows allocations for the
 * previously selected or first invoice, picks the first unused source, and reapplies the invoice
 * filter.
 */
using System.Windows.Forms;
using Microsoft.Data.SqlClient;

using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

public partial class FrmSettlementAllocationManager : BaseForm
{
    private async Task RefreshAfterSettlementSaveAsync()
    {
        // The flag keeps filter-change handlers from reacting to each field being cleared, and the
        // finally block resets it even if a setter throws.
        _suppressFilterEvents = true;
        try
        {
            _filterBar.TxtFromDate.Text = string.Empty;
            _filterBar.TxtToDate.Text = string.Empty;
            _filterBar.TxtLiveSearch.Text = string.Empty;
            _filterBar.ChkShowItem.Checked = false;
            _filterBar.ChkShowItem2.Checked = false;
            _filterBar.ChkShowItem3.Checked = false;
        }
        finally
        {
            _suppressFilterEvents = false;
        }

        if (!IsDisposed)
            Cursor = Cursors.WaitCursor;

        try
        {
            // The selection is read before reloading, because rebinding the grid discards it.
            long? selectedInvoiceId = null;
            if (dgvUnsettledInvoices.SelectedRows.Count > 0)
            {
                var invoice = dgvUnsettledInvoices.SelectedRows[0].DataBoundItem as UnsettledInvoiceViewModel;
                if (invoice != null)
                    selectedInvoiceId = invoice.InvoiceId;
            }

            await LoadSummaryAsync();
            await LoadUnsettledInvoicesAsync();
            RebuildInvoiceGrid();
            RefreshUnsettledInvoiceGridColors();

            // With no earlier selection and no invoices, the allocations pane is left as it was.
            if (selectedInvoiceId.HasValue)
                LoadInvoiceAllocationsAsync(selectedInvoiceId.Value);
            else if (_unsettledInvoices.Any())
                LoadInvoiceAllocationsAsync(_unsettledInvoices.First().InvoiceId);

            if (_unusedSources.Any())
                LoadSourceAllocations(_unusedSources.First().SourceId);
            else
            {
                // A source id of 0 records that no source is selected.
                dgvSourceAllocations.ClearSelection();
                _selectedSourceId = 0;
            }

            ApplyInvoiceFilter();
        }
        finally
        {
            // The form can close during the awaits, so the cursor is only reset while it still
            // exists.
            if (!IsDisposed)
                Cursor = Cursors.Default;
        }
    }
}
