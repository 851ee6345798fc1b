/*
 * Handles clicks on the settlement grid. One column opens the clicked settlement in a child edit
 * form and another shows its accounting documents, and each is gated by a permission check. Before
 * editing, the settlement type is read from the row and remaining-accounts rows are refused.
 * Maturity details that already point at the settlement are then looked up in a fresh database
 * context; if any exist, a warning replaces the edit form.
 */
using System.Data;
using Microsoft.EntityFrameworkCore;
using PhoneNumbers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using static Belvivex.App.Dtos.Session;
using static Belvivex.Core.Constants.AppEnums;
using static Belvivex.Core.Utility.Helpers.Utils;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        #region Event Handlers

        /// <summary>
        /// ویرایش تسویه و نمایش اسناد حسابداری
        /// </summary>
        private async Task DgInvoiceSettlementsCellClickAsync(DataGridViewCellEventArgs dataGridViewCellEventArgs)
        {
            // RowIndex is negative for header clicks, which carry no settlement row to read.
            if (IsDisposed || dataGridViewCellEventArgs.RowIndex < 0)
                return;

            if (dataGridViewCellEventArgs.ColumnIndex == dgInvoiceSettlements.Columns[ela.jfo.apE()].Index)
            {
                if (!PermissionService.Check(ela.jfo.aoY()))
                {
                    CustomMessageBox.Show(ela.jfo.blV(), ela.jfo.vu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                long invoiceSettlementTypeInt = System.Convert.ToInt64(dgInvoiceSettlements.Rows[dataGridViewCellEventArgs.RowIndex].Cells[ela.jfo.apB()].Value);
                // The cell's number is cast straight to the enum, so the column must hold the
                // enum's numeric value.
                InvoiceSettlementType invoiceSettlementType = (InvoiceSettlementType)invoiceSettlementTypeInt;
                if (invoiceSettlementType == InvoiceSettlementType.RemainingAccounts)
                {
                    CustomMessageBox.Show(ela.jfo.blv());
                    return;
                }

                long invoiceSettlementId = System.Convert.ToInt64(dgInvoiceSettlements.Rows[dataGridViewCellEventArgs.RowIndex].Cells[ela.jfo.Ig()].Value);
                long invoiceId = _exportInvoiceId.Value;

                // This context serves only the check below; the child form receives the factory
                // and works with its own context.
                await using var db = await DbContextFactory.CreateDbContextAsync(CancellationToken.None);
                if (!await CheckNotIssuedInvoices(db, invoiceSettlementId, ela.jfo.ahX()))
                {
                    FrmInvoiceSettlement frmInvoiceSettlement = new(DbContextFactory, ConfigurationService, invoiceId, invoiceSettlementType, invoiceSettlementId);
                    // Subscribing before the form opens ensures this panel is notified when
                    // editing ends.
                    frmInvoiceSettlement.FormClosed += FrmInvoiceSettlement_FormClosed;
                    OpenChildForm(frmInvoiceSettlement);
                }
                return;
            }

            if (dataGridViewCellEventArgs.ColumnIndex == dgInvoiceSettlements.Columns[ela.jfo.afc()].Index)
            {
                if (!PermissionService.Check(ela.jfo.aPz()))
                {
                    CustomMessageBox.Show(ela.jfo.blW(), ela.jfo.vu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Only the row index is passed; the method reads the settlement from that row
                // itself.
                await ShowSettlementAccountingDocumentsAsync(dataGridViewCellEventArgs.RowIndex);
            }
        }

        private async Task RefreshGridAsync()
        {
            LoadInvoiceSettlementsAsync();
        }
        #endregion

        #region Methods

        /// <summary>
        /// بررسی اینکه آیا فاکتورهای صادره تسویه نشده است
        /// </summary>
        private async Task<bool> CheckNotIssuedInvoices(DBContext db, long invoiceSettlementId, string temp)
        {
            // Each detail is loaded with its calculation, so the calculation Id can be read below
            // without another query.
            var maturityDetailIds = await db.InvoiceMaturityDetails
                .Where(d => d.InvoiceSettlementId == invoiceSettlementId)
                .Include(d => d.InvoiceMaturityCalculation)
                .ToListAsync();

            // A linked detail means a maturity calculation already uses this settlement, so
            // editing is blocked.
            if (maturityDetailIds.Any())
            {
                // Distinct collapses details that share a calculation; for example, three details
                // spread over two calculations give two ids.
                var invoiceMaturityCalculationIds = maturityDetailIds.Select(d => d.InvoiceMaturityCalculation.Id).Distinct().ToList();

                var calculationIds = await db.InvoiceMaturityCalculations
                    .Where(c => invoiceMaturityCalculationIds.Contains(c.Id))
                    .Select(c => new { c.Id, c.MaturityDate })
                    .ToListAsync();

                var notIssuedInvoiceDateList = calculationIds
                    .Select(c => c.MaturityDate)
                    .ToList();

                // The edit handler passes ela.jfo.ahX(), so temp2 becomes that same text; any
                // other value falls back to ela.jfo.ya().
                var temp2 = temp == ela.jfo.ahX() ? ela.jfo.ahX() : ela.jfo.ya();

                // The maturity dates of the linked calculations are joined into the message body,
                // and temp2 is inserted into both the body and the title.
                CustomMessageBox.Show(ela.jfo.blw() + temp2 + ela.jfo.blX() + string.Join(ela.jfo.Ec(), notIssuedInvoiceDateList) + ela.jfo.blx() + temp2 + ela.jfo.blY(),
                    ela.jfo.bly() + temp2 + ela.jfo.aju(), icon: System.Windows.Forms.MessageBoxIcon.Warning);
                // True tells the caller to stop; false means no details are linked and the edit
                // form may open.
                return true;
            }

            return false;
        }

        #endregion
    }
}
