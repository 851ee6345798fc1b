/*
 * Keeps this panel current when child builder and list forms close, by reloading the matching
 * data, and fills the customer debt and invoice settlement status boxes. Handlers with the sync
 * `(sender, FormClosedEventArgs)` signature can be subscribed to `FormClosed`; they hand their
 * Task-returning overload of the same name to `EventHandlerExtensions.RunSafe`. The other closed
 * handlers return `LoadData`, `LoadAllAsync`, `ReloadData` or a narrower reload task.
 * `LoadCustomerInfoAsync` reads the balance first and then the invoice, checking `IsDisposed`
 * after the awaits before touching controls.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Sp;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        private Task FrmInvoiceBuilder_FormClosed()
        {
            return LoadData();
        }
        private Task FrmAccBuilder_FormClosed()
        {
            return ReloadData();
        }

        /// <summary>
        /// Forwards the grid double-click to the overload that takes only the cell event args, run
        /// through `RunSafe`.
        /// </summary>
        private void asDgv_CellDoubleClick(object? sender,DataGridViewCellEventArgs e) => EventHandlerExtensions.RunSafe(() => asDgv_CellDoubleClick(e));
        private Task FrmInvoiceList_FormClosed()
        {
            return LoadAllAsync();
        }
        private void InvoiceBuilder_FormClosed(object? sender, System.Windows.Forms.FormClosedEventArgs n) => EventHandlerExtensions.RunSafe(InvoiceBuilder_FormClosed);
        private Task InvoiceBuilder_FormClosed()
        {
            return ReloadData();
        }
        private Task FrmInvoiceSettlementBuilder_FormClosed()
        {
            return ReloadSettlementsAsync();
        }
        private void FrmChequeBuilder_FormClosed(object? sender, FormClosedEventArgs n) => EventHandlerExtensions.RunSafe(FrmChequeBuilder_FormClosed);
        private Task FrmChequeBuilder_FormClosed()
        {
            return ReloadData();
        }
        private Task FrmBegInvoiceBuilder_FormClosed()
        {

            return ReloadBegInvoicesAsync();
        }
        private void FrmRefundBuilder_FormClosed(object? sender, FormClosedEventArgs n) => EventHandlerExtensions.RunSafe(FrmRefundBuilder_FormClosed);
        private Task FrmRefundBuilder_FormClosed()
        {
            return ReloadData();
        }
        private Task FrmInvoiceSettlementList_FormClosed()
        {
            return ReloadSettlementListAsync();
        }
        private void FrmTfBuilder_FormClosed(object? sender, FormClosedEventArgs n) => EventHandlerExtensions.RunSafe(FrmTfBuilder_FormClosed);
        private Task FrmTfBuilder_FormClosed()
        {
            return ReloadData();
        }
        private Task FrmTransferBuilder_FormClosed()
        {
            return ReloadTransfersAsync();
        }
        private Task FrmCustomerList_FormClosed()
        {
            return ReloadCustomerAsync();
        }
        private Task FrmAccountBuilder_FormClosed()
        {
            return ReloadAccountsAsync();
        }
        private Task FrmInsuranceInvoiceBuilder_FormClosed()
        {
            return ReloadData();
        }

        private void FrmSettlementBuilder_FormClosed(object sender, FormClosedEventArgs n) => EventHandlerExtensions.RunSafe(FrmSettlementBuilder_FormClosed);

        private Task FrmSettlementBuilder_FormClosed()
        {
            return ReloadData();
        }

        /// <summary>
        /// Recomputes `CustomerDebt` only when `CustomerId` has a value; otherwise the existing
        /// `CustomerDebt` is displayed. Cancellation is swallowed without any UI change. Any other
        /// exception is logged and shows "Error" in the status box.
        /// </summary>
        private async Task LoadCustomerInfoAsync(CancellationToken cancellationToken)
        {
            try
            {
                await using var ctx = await DbFactory.CreateDbContextAsync(cancellationToken);
                if (this.CustomerId.HasValue)
                {
                    // The balance is taken as of `DateTime.Now`, and only `Item1` is kept. This
                    // call gets no token, so the check below is what stops work after it.
                    var customerDebtResult = await CustomerHelper.GetCustomerBalanceWithStatusAsync(DbFactory, this.CustomerId.Value, DateTime.Now);
                    this.CustomerDebt = customerDebtResult.Item1;
                }

                cancellationToken.ThrowIfCancellationRequested();

                // The form can close during the await, and its controls would then be disposed.
                if (this.IsDisposed)
                    return;

                // The sign is dropped here because the status box shows the direction. For
                // example, -1234567 becomes "1,234,567" under a culture that uses comma grouping.
                this._tbDebtValue.Text = Math.Abs(this.CustomerDebt).ToString("N0");
                // A negative balance, a positive balance and zero each get a different marker, and
                // zero leaves the box empty.
                this._tbDebtStatus.Text = CustomerDebt < 0 ? "Ь" : CustomerDebt > 0 ? "泍" : "";
                // Only a positive balance gets the warning color; zero and negative balances both
                // get the success color.
                this._tbDebtStatus.BackColor = CustomerDebt > 0 ? Session.CurrentTheme.WarningBackColor : Session.CurrentTheme.SuccessBackColor;

                // `MyId` is the invoice key; no match yields null rather than an exception.
                var invMy = await ctx.Invoices.FirstOrDefaultAsync(f => f.Id == this.MyId, cancellationToken);
                // Checked again because the query above awaited as well.
                if (!this.IsDisposed)
                {
                    if (invMy is null)
                        this._tbSettlementStatus.Text =Resource.msg_Unk;
                    else
                    {
                        // Shows the enum description of the stored settlement status instead of
                        // its raw value.
                        var o = AppEnumHelper.GetDescription<InvoiceSettlementStatus>(invMy.SettlementStatusId!);
                        this._tbSettlementStatus.Text = o;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Both ids go into the log so the failing invoice and customer can be identified.
                AppLogger.LogError(ex, $"Loading customer info failed. InvoiceId: {this.MyId}, CustomerId: {this.CustomerId}");
                if (!this.IsDisposed)
                    this._tbSettlementStatus.Text = "Error";
            }
        }
    }
}
