/*
 * Resolves the person typed into the code box to a float account, records its id on both the form
 * and the invoice, and then loads that person's details and status. It also sums the person's
 * accounting lines into a balance shown on the toolbar status label, wires the toolbar buttons,
 * and moves or deletes invoice detail rows. Database awaits use ConfigureAwait(false), so every
 * control update goes through InvokeSafe or InvokeAsync. The shared flags _blocked, _isDeleting
 * and _isLoading stop row edits while other work runs.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {
        private async Task LoadPersonByCodeAsync()
        {
            using var _db = _dbFactory.CreateDbContext();

            // The code must match exactly. Because of ConfigureAwait(false), the rest of this
            // method may run off the UI thread.
            var person = await _db.FloatAccounts
                .Where(x => x.Code == _tbxPersonCode.Text)
                .Select(x => new { x.Id, x.Name })
                .FirstOrDefaultAsync()
                .ConfigureAwait(false);

            if (person == null)
            {
                this.InvokeSafe(() => ClearPersonInfo());
                return;
            }

            // The id is stored on both the field and the invoice before the follow-up loads run,
            // so they see the new person.
            _personFloatAccountId = person.Id;
            _invoice.PersonFloatAccountId = _personFloatAccountId;
            this.InvokeSafe(() => TbxPersonName.Text = person.Name, null);
            await LoadPersonDetailsAsync();
            await RefreshPersonStatusAsync();
        }

        private async Task InitializeToolbarEventsAsync()
        {
            AwBody.AddClicked += BtnAdd_Click;
            AwBody.DeleteClicked += BtnDelete_Click;
            AwBody.EditClicked += BtnEdit_Click;
            AwBody.SaveClicked += BtnSave_Click;
            AwBody.QuickPrintClicked += BtnQuickPrint_Click;
            AwBody.PrintInTemplateClicked += BtnPrintInTemplate_Click;
            AwBody.ProfileViewClicked += BtnProfileView_Click;
            AwBody.PersonWorkSheetClicked += BtnPersonWorkSheet_Click;
            AwBody.ToExcelClicked += BtnToExcel_Click;
            AwBody.ToPDFClicked += BtnToPdf_Click;
            AwBody.HelpClicked += (_, _) => ShowHelp();
            AwBody.ExitClicked += BtnExit_Click;
            // This runs after every handler is attached.
            await AwBody.AutoHideUnusedButtonsAsync();
        }

        private async Task RefreshFormStateAsync()
        {
            this.InvokeSafe(RefreshFormState);
        }

        private async Task UpdateBalanceStatus()
        {
            using var _db = _dbFactory.CreateDbContext();

            // The query is deferred and runs only at SumAsync. It keeps lines for the invoice's
            // person in the current fiscal year and company whose document date is before now.
            var accDocDetails = _db.AccDocDetails.Where(x =>
                                            x.FloatAccountId == _invoice.PersonFloatAccountId
                                            && x.AccDoc.FiscalYearId == Session.Current.FiscalYearId
                                            && x.AccDoc.CompanyId == Session.Current.CompanyId
                                            && x.AccDoc.DocDate < DateTime.Now);


            // The nullable sum plus GetValueOrDefault gives 0 when no lines match. For example,
            // debit 500 and credit 800 give -300, which is shown as 300 with the negative-balance
            // label.
            var balance = (await accDocDetails.SumAsync(x => (decimal?)(x.Debit - x.Credit)).ConfigureAwait(false)).GetValueOrDefault();
            // After the awaited query, this may be on a pool thread, so the label is updated
            // through InvokeAsync in that case.
            if (InvokeRequired)
            {
                await InvokeAsync(() =>
                {
                    AwBody.LblStatus.Text = $"{Math.Abs(balance):N0}" +
                                            $" {AppSettingsHolder.GetCurrencyName()} " +
                                            $"{(balance > 0 ? "بدهکار" : balance < 0 ? "بستانکار" : "تسویه")}";

                    // Only a positive balance gets the danger colour; creditor and settled both get
                    // the success colour.
                    AwBody.LblStatus.BackColor = balance > 0
                        ? Session.CurrentTheme.DangerBackColor
                        : Session.CurrentTheme.SuccessBackColor;
                });
            }
            else
            {
                AwBody.LblStatus.Text = $"{Math.Abs(balance):N0}" +
                                        $" {AppSettingsHolder.GetCurrencyName()} " +
                                        $"{(balance > 0 ? "بدهکار" : balance < 0 ? "بستانکار" : "تسویه")}";

                AwBody.LblStatus.BackColor = balance > 0
                    ? Session.CurrentTheme.DangerBackColor
                    : Session.CurrentTheme.SuccessBackColor;
            }
        }

        private async Task DgInvoiceDetail_MoveRowUp()
        {
            // Moves are ignored while the grid is blocked, deleting or loading, or when no row is
            // current.
            if (_blocked || _isDeleting || _isLoading || _dgInvoiceDetail.CurrentRow == null)
                return;

            var currentIndex = _dgInvoiceDetail.CurrentRow.Index;
            // The first row has nowhere to move up.
            if (currentIndex <= 0)
                return;
            await PerformMoveAsync(currentIndex, currentIndex - 1);
        }
        private async Task DgInvoiceDetail_MoveRowDown()
        {
            if (_blocked || _isDeleting || _isLoading || _dgInvoiceDetail.CurrentRow == null)
                return;

            var currentIndex = _dgInvoiceDetail.CurrentRow.Index;
            // The last index is Count - 1, so with 3 items, index 2 cannot move down.
            if (currentIndex < 0 || currentIndex >= _detailViewModels.Count - 1)
                return;
            await PerformMoveAsync(currentIndex, currentIndex + 1);
        }

        private async Task DeleteSelectedRowsAsync()
        {
            if (_isLoading || _dgInvoiceDetail.SelectedRows.Count == 0)
                return;

            // This flag makes the move handlers ignore input while rows are being removed. The
            // finally block clears it even if a removal throws.
            _isDeleting = true;
            try
            {
                foreach (DataGridViewRow row in _dgInvoiceDetail.SelectedRows)
                {
                    // The grid's new-row placeholder has no bound item and is skipped.
                    if (row.IsNewRow)
                        continue;

                    // Rows are removed through the binding source, so the grid and the view model
                    // list stay in step.
                    if (row.DataBoundItem is InvoiceDetailViewModel detail)
                        _detailBindingSource.Remove(detail);
                }
            }
            finally
            {
                _isDeleting = false;
            }

            try
            {
                // Totals are recalculated once after all removals, and a failure here is logged
                // instead of thrown.
                await RecalculateTotalsAsync();
            }
            catch (Exception exc)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(exc, "خطا در حذف ردیف‌های انتخاب شده");
            }
        }
    }
}
