/*
 * Binds the invoice's person to an account found by the code typed in the form, then refreshes
 * that person's details and running balance. It also wires the toolbar buttons to their handlers
 * and removes selected detail rows from the grid. Database reads use a fresh context from the
 * factory for each call. Results are written back to the form through InvokeSafe.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Runtime.InteropServices;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseInvoice : BaseForm
    {
        private async Task LoadPersonByCodeAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // The match on the typed code is exact. Because of ConfigureAwait(false), the code
            // after this await may not run on the UI thread, which is why control updates below go
            // through InvokeSafe.
            var account = await db.FloatAccounts
                .Where(c => c.Code == _txtPersonCode.Text)
                .Select(c => new { c.Id, c.Name })
                .FirstOrDefaultAsync()
                .ConfigureAwait(false);

            if (account != null)
            {
                _personFloatAccountId = account.Id;
                // This must be set before UpdateBalanceAmountAsync runs, because that query
                // filters on _invoice.PersonFloatAccountId rather than on the field.
                _invoice.PersonFloatAccountId = _personFloatAccountId;
                this.InvokeSafe(() => _txtPersonName.Text = account.Name);
                await LoadPersonDetailsAsync();
                await UpdateBalanceAmountAsync();
            }
            else
            {
                // No account has this code, so the person fields are reset.
                this.InvokeSafe(ClearPerson);
            }
        }

        private async Task InitializeToolbarAsync()
        {
            _toolbar.AddClicked += OnAdd;
            _toolbar.DeleteClicked += OnDelete;
            _toolbar.EditClicked += OnEdit;
            _toolbar.SaveClicked += OnSave;
            _toolbar.QuickPrintClicked += OnQuickPrint;
            _toolbar.PrintInTemplateClicked += OnPrintInTemplate;
            _toolbar.ProfileViewClicked += OnProfileView;
            _toolbar.PersonWorkSheetClicked += OnPersonWorkSheet;
            _toolbar.ToExcelClicked += OnToExcel;
            _toolbar.ToPDFClicked += OnToPDF;
            _toolbar.HelpClicked += (_, _) => MessageBox.Show("Help");
            _toolbar.ExitClicked += OnClose;
            // This runs only after every handler is attached.
            await _toolbar.AutoHideUnusedButtonsAsync();
        }

        private async Task UpdateBalanceAmountAsync()
        {
            await using var db=await _dbContextFactory.CreateDbContextAsync();   
            // Balance is debit minus credit over the session's fiscal year and company, counting
            // documents dated before now. For example, a debit of 500 and a credit of 200 give
            // 300.
            var result = await db.AccDocDetails
                .Where(c => c.FloatAccountId ==_invoice.PersonFloatAccountId &&
                            c.AccDoc!.FiscalYearId == Session.Current.FiscalYearId &&
                            c.AccDoc!.CompanyId ==  Session.Current.CompanyId &&
                            c.AccDoc!.DocDate < DateTime.Now)

                .SumAsync(c => c.Debit - c.Credit);
             
            this.InvokeSafe(()=>_balanceAmount=result);
        }

        private async Task OnDeleteInvoiceDetailAsync()
        {
            if(_isBusy)
                return;

            if (_grid.SelectedRows.Count == 0)
                return;

            // The finally block clears this flag even if a removal throws.
            _removing = true;
            try
            {
                foreach (DataGridViewRow row in _grid.SelectedRows)
                {
                    if (row.IsNewRow)
                        continue;

                    if (row.DataBoundItem is InvoiceDetailViewModel vm)
                    {
                       _viewInvoiceDetails.Remove(vm);
                    }
                }
            }
            finally
            {
                _removing = false;
            }

            // Totals are recomputed once, after all selected rows are removed.
            await ComputeAsync();
        }
    }
}
