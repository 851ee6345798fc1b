/*
 * Sets per-row tooltips on the refresh button column of the files grid, opens child forms owned by
 * this panel, and releases resources on close. Closing first cancels and drops the shared
 * cancellation token source, then lets the base form finish closing.
 */
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private void dgvFiles_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Acts only on data rows of the refresh column, since a RowIndex of -1 is the header;
            // rows with a null id keep their current tooltip.
            if (e.ColumnIndex == dgvFiles.Columns[(int)DataGridViewColumnsName.btnRefresh].Index && e.RowIndex >= 0)
            {
                var row = dgvFiles.Rows[e.RowIndex];
                if(row.Cells[(int)DataGridViewColumnsName.id].Value != null)
                {
                    // An id of exactly 4 gets the chargeable-transaction tooltip, and any other id
                    // gets the general one.
                    if(Convert.ToInt64(row.Cells[(int)DataGridViewColumnsName.id].Value) == 4)
                    {
                        if(row.Cells[(int)DataGridViewColumnsName.btnRefresh] is DataGridViewButtonCell cell)
                        {
                            cell.ToolTipText = LangGeneral.get("btnRefreshTooltipChargeableTransaction");
                        }
                    }
                    else
                    {
                        if (row.Cells[(int)DataGridViewColumnsName.btnRefresh] is DataGridViewButtonCell cell)
                        {
                            cell.ToolTipText = LangGeneral.get("btnRefreshTooltip");
                        }
                    }
                }    
                
            }
        }

        private void ShowFormAboveParent(Form f)
        {
            // Passing this panel as owner keeps the child window above it.
            f.Show(this);
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancel runs before Dispose so pending work sees the cancellation; setting the
                // field to null makes later ?. calls skip it, and the empty catch lets closing
                // continue if either call throws.
                cts?.Cancel();
                cts?.Dispose();
                cts = null;

            }
            catch { }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
