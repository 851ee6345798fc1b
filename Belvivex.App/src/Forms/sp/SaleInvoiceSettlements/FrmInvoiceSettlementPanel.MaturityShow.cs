/*
 * Shows the maturity calculator dialog for the invoice whose id is in ajr, after a permission
 * check and a check that the id is positive. The invoice and its settlement rows, in ascending
 * DocDate order, are read from a new context built by ajQ and handed to
 * FrmInvoiceMaturityCalculator together with ajQ itself. Once the dialog closes, this.b() runs
 * unless the form was disposed. Any exception is logged with the id and shown to the user.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.sp.InvoicePaymentMaturity;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private async Task FrmInvoiceMaturityShow()
        {
            // On a failed check the method warns and returns before any database access.
            if (!PermissionService.Check(ela.jfo.aOu()))
            {
                CustomMessageBox.Show(ela.jfo.bMf(), ela.jfo.vu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // A null, zero or negative id, for example 0, returns here without running a
                // query.
                if (!ajr.HasValue || ajr <= 0)
                {
                    CustomMessageBox.Show(ela.jfo.apk(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                await using (var db = await ajQ.CreateDbContextAsync())
                {
                    var invoice = await db.Invoices.FirstOrDefaultAsync(x => x.Id == ajr);
                    if (invoice == null)
                    {
                        CustomMessageBox.Show(ela.jfo.aqm(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // An empty list is still passed to the dialog.
                    var maturities = await db.InvoiceSettlements.Where(x => x.InvoiceId == ajr)
                        .OrderBy(x => x.DocDate).ToListAsync();

                    await FormDialogHelper.ShowDialogAsync(
                        new FrmInvoiceMaturityCalculator(ajQ, invoice, maturities, null, false), this);
                    // The form may be closed while the dialog is open, so b() is skipped once it
                    // is disposed.
                    if (IsDisposed)
                        return;

                    await this.b();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.bMG() + ajr);
                // The message box is shown only while the form still exists.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.aNt() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
