/*
 * Applies a customer's credit balance to the maturity calculation for an order and writes the
 * result to the database context. The apply step fills the balance and invoice-date fields and
 * finds a base date from the customer's last sale invoice. It then raises the payable amount and
 * recalculates. The two save steps change tracked entities on the passed DBContext, the
 * calculation with its details and then the order's maturity days. They commit nothing themselves,
 * so the caller must save the context.
 */
using ela;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        private async Task ApplyCustomerCreditBalanceAsync()
        {
            // The whole balance is applied automatically below, so the full-credit checkbox is
            // hidden, disabled and cleared.
            this.chkUseFullCredit.Visible = false;
            this.chkUseFullCredit.Enabled = false;
            this.chkUseFullCredit.Checked = false;

            this._usedCustomerBalance = this._customerBalance;
            // The text shows the absolute value, while Tag keeps the signed balance for later
            // reads.
            this.txtUsedBalance.Text = Math.Abs(this._customerBalance).ToString(jfo.hK());
            this.txtUsedBalance.Tag = this._customerBalance;
            this.txtUsedBalance.ReadOnly = false;
            this.txtUsedBalance.BackColor = Color.White;

            // The base date defaults to the order's document date and is replaced only when an
            // earlier invoice is found below.
            this._maturityBaseDate = this._order.DocDate;
            this.mtbLastInvoiceDate.Text = DateTimeHelper.ToPersianDate(this._order.DocDate);

            try
            {
                var createdDate = await this.GetLastSaleInvoiceDateAsync(this._order.PersonFloatAccountId);
                // DateTime.MinValue is treated as no invoice found. An invoice dated on or after
                // the order date also keeps the document date.
                if (createdDate != DateTime.MinValue && createdDate < this._order.DocDate)
                {
                    this._maturityBaseDate = createdDate;
                    this._lastInvoiceDate = createdDate;
                    this.mtbLastInvoiceDate.Text = DateTimeHelper.ToPersianDate(createdDate);

                    var diff = this._order.DocDate - createdDate;
                    // The cast truncates partial days: a gap of 10.8 days gives 10.
                    int days = (int)diff.TotalDays;

                    this.SetCreditAlertMessage($"{jfo.aNb()}{Math.Abs(this._customerBalance).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.bLg()}{jfo.bLH()}{DateTimeHelper.ToPersianDate(createdDate)}{jfo.gd()}{days}{jfo.bLh()}", Session.CurrentTheme.WarningBackColor, Color.Black, true);
                }
                else
                {
                    this.SetCreditAlertMessage($"{jfo.aNb()}{Math.Abs(this._customerBalance).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.gE()}", Session.CurrentTheme.WarningBackColor, Color.Black, true);
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the same message as the no-invoice case is
                // shown. The base date stays at the document date.
                AppLogger.LogError(ex);
                this.SetCreditAlertMessage($"{jfo.aNb()}{Math.Abs(this._customerBalance).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.gE()}", Session.CurrentTheme.WarningBackColor, Color.Black, true);
            }

            // The absolute balance is added whatever its sign. For example, a total of 1000 with a
            // balance of -200 gives 1200.
            decimal totalAmountWithBalance = this._order.TotalAmount + Math.Abs(this._customerBalance);
            this.txtPayableAmount.Text = totalAmountWithBalance.ToString(jfo.hK());

            await this.UpdateBaseDateAsync(this._customerBalance);
            this.RecalculateTotals();
        }

        private async Task SaveMaturityCalculationAsync(DBContext db)
        {
            // Other active calculations for this order are collected so that only the current
            // record stays active.
            var existingRecord = await db.OrderMaturityCalculations
                .Where(c => c.OrderId == this._order.Id && c.IsActive && c.Id != this._existingCalculation.Id)
                .ToListAsync();

            foreach (var old in existingRecord)
            {
                old.IsActive = false;
                old.UpdateServerDateTime = DateTime.Now;
                old.UpdatedBy = Session.Current.UserId;
                old.UpdateVersion++;
            }

            var dbCalculations = await db.OrderMaturityCalculations.FirstOrDefaultAsync(c => c.Id == this._existingCalculation.Id);
            if (dbCalculations == null)
                throw new Exception(jfo.bLI());

            decimal totalOrderMaturityAmount = this.GetPayableAmount();
            // Parse throws on text that is not numeric. Floor rounds down, so 12.7 becomes 12 and
            // -1.5 becomes -2.
            int maturityDays = (int)Math.Floor(decimal.Parse(this.txtMaturityDays.Text));
            DateTime effectiveDate = this.GetEffectiveFromDate();

            dbCalculations.EffectiveFromDate = effectiveDate;
            dbCalculations.MaturityDate = DateTimeHelper.ToGregorianDate(this.txtMaturityDate.Text);
            dbCalculations.MaturityDays = maturityDays;
            dbCalculations.TotalAmount = totalOrderMaturityAmount;
            dbCalculations.UpdateServerDateTime = DateTime.Now;
            dbCalculations.UpdatedBy = Session.Current.UserId;
            dbCalculations.UpdateVersion++;
            dbCalculations.IsActive = true;
            dbCalculations.ActualCustomerBalance = this._customerBalance;
            dbCalculations.UsedCustomerBalance = this._usedCustomerBalance;
            dbCalculations.IsCustomerDebtor = this.chkCustomerDebtor.Checked;
            dbCalculations.LastInvoiceDate = this._lastInvoiceDate;
            dbCalculations.Description = this.txtNotes.Text;

            // All existing detail rows are removed and rebuilt from _displayList. Nothing is saved here;
            // the changes stay on db until it is saved.
            var deleteDetails = db.OrderMaturityDetails.Where(d => d.OrderMaturityCalculationId == dbCalculations.Id);
            db.OrderMaturityDetails.RemoveRange(deleteDetails);

            // Each row of _displayList becomes one new detail, with its status enum stored as its
            // int value.
            foreach (var item in this._displayList)
            {
                db.OrderMaturityDetails.Add(new OrderMaturityDetails
                {
                    OrderMaturityCalculationId = dbCalculations.Id,
                    SourceTypeId = ResolveSourceTypeId(item.PaymentType),
                    EffectiveDate = item.EffectiveDateValue,
                    Amount = item.Amount,
                    DaysDifference = item.DaysDiff,
                    WeightedDays = item.WeightedDays,
                    StatusId = (int)item.Status,
                    Description = item.Description
                });
            }
        }

        private async Task UpdateOrderMaturityDaysAsync(DBContext db)
        {
            var order = await db.Orders.FirstOrDefaultAsync(o => o.Id == this._order.Id);
            if (order == null)
                throw new Exception(jfo.bLi());

            // Text that is not numeric throws instead of leaving MaturityDays unchanged. The value
            // is floored the same way as in SaveMaturityCalculationAsync.
            if (decimal.TryParse(this.txtMaturityDays.Text, out decimal months))
            {
                order.MaturityDays = (int)Math.Floor(months);
            }
            else
            {
                throw new Exception(jfo.bLJ());
            }

            // The order's update time comes from GetServerDateTime(db), while
            // SaveMaturityCalculationAsync stamps its records with the local DateTime.Now.
            order.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
            order.UpdatedBy = Session.Current.UserId;
            order.UpdateVersion++;
        }
    }
}
