/*
 * Finds a person's float account from the typed code, stores its id on the order and reloads
 * dependent data. It also shows that account's debit-minus-credit balance for the session's fiscal
 * year and company in the toolbar, removes the selected detail rows before recalculating totals,
 * and wires the toolbar events. Queries resume with ConfigureAwait(false), so later control
 * updates go through InvokeSafe.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using ClosedXML.Excel;
using Belvivex.App.Resources;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using TaxCollectData.Library;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleOrder : BaseForm
    {
        private async Task LoadPersonByCodeAsync()
        {
            using var db = DataContextFactory.CreateDbContext();

            // Only Id and Name are projected. FirstOrDefaultAsync gives null when no account has
            // this exact code.
            var person = await db.FloatAccounts
                .Where(x => x.Code == txtFirstPersonCode.Text)
                .Select(x => new
                {
                    x.Id,
                    x.Name
                })
                .FirstOrDefaultAsync()
                .ConfigureAwait(false);

            if (person != null)
            {
                // The id is set before order data and then the first payee are loaded, in that
                // order.
                task_PersonFloatAccountId = person.Id;
                _order.PersonFloatAccountId = task_PersonFloatAccountId;
                this.InvokeSafe(() => lblFirstPersonName.Text = person.Name);
                await LoadOrderDataAsync();
                await LoadFirstPayeeAsync();
            }
            else
            {
                // An unmatched code clears the order's person, so an earlier match is not kept
                // with a blank name.
                this.InvokeSafe(() =>
                {
                    _order.PersonFloatAccountId = null;
                    lblFirstPersonName.Text = "";
                });
            }
        }
        private async Task ShowPersonBalanceAsync()
        {
            using var db = DataContextFactory.CreateDbContext();

            // The decimal? cast makes SumAsync return null when no rows match, and ?? turns that
            // into 0. Only documents dated before now count. Example: debits of 500 and credits of
            // 800 give -300, shown as "300.00 <currency> Credit".
            decimal balance = await db.AccDocDetails
                .Where(x =>
                    x.FloatAccountId == _order.PersonFloatAccountId &&
                    x.AccDoc.FiscalYearId == Session.Current.FiscalYearId &&
                    x.AccDoc.CompanyId == Session.Current.CompanyId &&
                    x.AccDoc.DocDate < DateTime.Now
                )
                .SumAsync(x => (decimal?)(x.Debit - x.Credit))
                .ConfigureAwait(false) ?? 0;
            // Both branches set the same text and colour; the check is needed because the query
            // continuation may resume off the UI thread.
            if (InvokeRequired)
            {
                this.InvokeSafe(() =>
                {
                    // A positive (debit) balance gets the danger colour, while zero and credit
                    // balances get the success colour.
                    ucFrmToolbar1.LblStatus.Text = $"{Math.Abs(balance):N2} {AppSettingsHolder.GetCurrencyName()} {(balance > 0 ? "Debit" : balance < 0 ? "Credit" : "Zero")}";
                    ucFrmToolbar1.LblStatus.BackColor = balance > 0 ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
                });
            }
            else
            {
                ucFrmToolbar1.LblStatus.Text = $"{Math.Abs(balance):N2} {AppSettingsHolder.GetCurrencyName()} {(balance > 0 ? "Debit" : balance < 0 ? "Credit" : "Zero")}";
                ucFrmToolbar1.LblStatus.BackColor = balance > 0 ? Session.CurrentTheme.DangerBackColor : Session.CurrentTheme.SuccessBackColor;
            }
        }
        private async Task DeleteSelectedRowsAsync()
        {
            if (dgv.SelectedRows.Count == 0)
                return;

            // The flag suppresses value-change handling for each removal. The finally block clears
            // it even if removal throws, and totals are then recalculated once.
            _suppressValueChangedHandling = true;
            try
            {
                foreach (DataGridViewRow row in dgv.SelectedRows)
                {
                    // The new-row placeholder has no bound view model, so it is skipped.
                    if (!row.IsNewRow && row.DataBoundItem is OrderDetailViewModel vm)
                    {
                        _bsDetails.Remove(vm);
                    }
                }
            }
            finally { _suppressValueChangedHandling = false; }
            await RecalculateTotalsAsync();
        }
        private async Task AttachGridContextMenuAsync()
        {
            this.InvokeSafe(AttachGridContextMenu);
        }
        private async Task InitializeToolbarAsync()
        {
            ucFrmToolbar1.AddClicked += AddToolbarButton_Click;
            ucFrmToolbar1.DeleteClicked += btnDelete_Click;
            ucFrmToolbar1.EditClicked += EditToolbarButton_Click;
            ucFrmToolbar1.SaveClicked += SaveToolbarButton_Click;
            ucFrmToolbar1.ToInvoiceClicked += ToInvoiceToolbarButton_Click;
            ucFrmToolbar1.QuickPrintClicked += QuickPrintToolbarButton_Click;
            ucFrmToolbar1.PrintInTemplateClicked += PrintInTemplateToolbarButton_Click;
            ucFrmToolbar1.PaymentMaturityCalculateClicked += PaymentMaturityCalculateButton_Click;
            ucFrmToolbar1.ProfileViewClicked += ProfileViewButton_Click;
            ucFrmToolbar1.PersonWorkSheetClicked += PersonWorkSheetButton_Click;
            ucFrmToolbar1.ToExcelClicked += ToExcelToolbarButton_Click;
            ucFrmToolbar1.ToPDFClicked += ToPDFToolbarButton_Click;
            ucFrmToolbar1.ExitClicked += ExitToolbarButton_Click;
            // Runs only after every click handler above is attached.
            await ucFrmToolbar1.AutoHideUnusedButtonsAsync();
        }
    }
}
