/*
 * Computes the invoice person's account balance for the footer and removes selected detail rows
 * from the sale-return invoice. The balance is summed in the database off the UI thread and then
 * posted back to the UI thread. Row removal edits _createdInvoiceDetail and then reloads the
 * preview.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleReturnInvoice : BaseForm
    {
        /// <summary>
        /// Hands MainThreadLoadPreviewData to InvokeSafe; with no await inside, it completes
        /// synchronously.
        /// </summary>
        private async Task LoadPreviewData()
        {
            this.InvokeSafe(MainThreadLoadPreviewData);
        }

        private async Task RefreshCashAccountBalanceAsync()
        {
            using var db = _dbCtxFactory.CreateDbContext();

            // Casting to decimal? lets SumAsync yield null when no rows match, which
            // GetValueOrDefault turns into 0.
            var totalBalance = (await db.AccDocDetails
                            .Where(x => x.FloatAccountId == _invoice.PersonFloatAccountId
                                    && x.AccDoc.FiscalYearId == Session.Current.FiscalYearId
                                    && x.AccDoc.CompanyId == Session.Current.CompanyId
                                    && x.AccDoc.DocDate < DateTime.Now
                             ).SumAsync(x => (decimal?)(x.Debit - x.Credit)).ConfigureAwait(false)).GetValueOrDefault();

            void UpdateStatus()
            {
                // The sign is carried by the label text, not the number: -150 shows as 150.00 with
                // creditor.
                _footer.LblStatus.Text = $@"{Math.Abs(totalBalance):N2}｜{AppSettingsHolder.GetCurrencyName()}｜{(totalBalance > 0 ? "debitor" :
                                         totalBalance < 0 ? "creditor" : "نصفر")}";
                // A positive balance (debits over credits) is shown as debtor on the danger
                // colour. Zero shares the success colour with creditor.
                _footer.LblStatus.BackColor = totalBalance > 0 ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
            }

            // After ConfigureAwait(false) this may run off the UI thread, so the update is posted
            // with BeginInvoke.
            if (InvokeRequired)
                BeginInvoke(new Action(UpdateStatus));
            else
                UpdateStatus();
        }

        private async Task RemoveSelectedRows()
        {
            if (_isLoading || dgvInvoiceDetails.SelectedRows.Count == 0)
                return;

            // The finally block clears this flag even if a removal throws.
            _isDataEntry = true;
            try
            {
                foreach (DataGridViewRow row in dgvInvoiceDetails.SelectedRows)
                {
                    // The placeholder new row has no bound item to remove.
                    if (row.IsNewRow) continue;
                    if (row.DataBoundItem is InvoiceDetailViewModel detail)
                        _createdInvoiceDetail.Remove(detail);
                }
            }
            finally
            {
                _isDataEntry = false;
            }

            await LoadPreviewData();
        }
    }
}
