/*
 * Removes the selected detail rows from the bound detail list, then recalculates the remaining
 * details and refreshes totals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Services.stk;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.stk
{
    // ════════════════════════════════════════════════════════════════════════
    // FrmStockDoc
    // ════════════════════════════════════════════════════════════════════════

    public partial class FrmStockDoc : BaseForm
    {
        private async Task btnDeleteRow_Click(object? sender, EventArgs e)
        {
            // Read-only documents or an empty selection leave the list unchanged.
            if (_isReadOnly || dgvDetails.SelectedRows.Count == 0) return;
            // The flag is set only during removal; finally clears it even if a removal throws.
            _suppressDetailEvents = true;
            try
            {
                foreach (DataGridViewRow row in dgvDetails.SelectedRows)
                {
                    // The new-row placeholder is skipped; only rows bound to a
                    // StockDetailViewModel are removed.
                    if (row.IsNewRow) continue;
                    if (row.DataBoundItem is StockDetailViewModel vm) _detailsBindingSource.Remove(vm);
                }
            }
            finally
            { _suppressDetailEvents = false; }
            await RecalculateDetailsAsync();
            RefreshTotals();
        }
    }
}
