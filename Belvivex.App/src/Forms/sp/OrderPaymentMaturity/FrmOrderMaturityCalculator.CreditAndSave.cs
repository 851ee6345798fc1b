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
            this.aiD.Visible = false;
            this.aiD.Enabled = false;
            this.aiD.Checked = false;

            // By default the whole balance counts as used.
            this.aIH = this.aIG;
            this.aIy.Text = Math.Abs(this.aIG).ToString(jfo.hK());
            this.aIy.Tag = this.aIG;
            this.aIy.ReadOnly = false;
            this.aIy.BackColor = Color.White;

            this.aII = this.aIc.DocDate;
            this.aIY.Text = DateTimeHelper.ToPersianDate(this.aIc.DocDate);

            try
            {
                var createdDate = await this.B(this.aIc.PersonFloatAccountId);
                // MinValue means no date was found. Only a date earlier than the document date
                // replaces it; otherwise the document date stays.
                if (createdDate != DateTime.MinValue && createdDate < this.aIc.DocDate)
                {
                    this.aII = createdDate;
                    this.aIi = createdDate;
                    this.aIY.Text = DateTimeHelper.ToPersianDate(createdDate);

                    var diff = this.aIc.DocDate - createdDate;
                    // The cast drops part days, so 10.9 days shows as 10.
                    int days = (int)diff.TotalDays;

                    this.A($"{jfo.aNb()}{Math.Abs(this.aIG).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.bLg()}{jfo.bLH()}{DateTimeHelper.ToPersianDate(createdDate)}{jfo.gd()}{days}{jfo.bLh()}", Session.CurrentTheme.WarningBackColor, Color.Black, true);
                }
                else
                {
                    this.A($"{jfo.aNb()}{Math.Abs(this.aIG).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.gE()}", Session.CurrentTheme.WarningBackColor, Color.Black, true);
                }
            }
            catch (Exception ex)
            {
                // If the lookup fails, the plain warning is shown and the document date is kept.
                AppLogger.LogError(ex);
                this.A($"{jfo.aNb()}{Math.Abs(this.aIG).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.gE()}", Session.CurrentTheme.WarningBackColor, Color.Black, true);
            }

            // The absolute balance is added whatever its sign. A total of 1000 with a balance of
            // -200 shows 1200.
            decimal totalAmountWithBalance = this.aIc.TotalAmount + Math.Abs(this.aIG);
            this.aIR.Text = totalAmountWithBalance.ToString(jfo.hK());

            await this.a(this.aIG);
            this.K();
        }

        private async Task SaveMaturityCalculationAsync(DBContext db)
        {
            // Other active calculations for this order are switched off, so the current one is the
            // only one left active.
            var existingRecord = await db.OrderMaturityCalculations
                .Where(c => c.OrderId == this.aIc.Id && c.IsActive && c.Id != this.aID.Id)
                .ToListAsync();

            foreach (var old in existingRecord)
            {
                old.IsActive = false;
                old.UpdateServerDateTime = DateTime.Now;
                old.UpdatedBy = Session.Current.UserId;
                old.UpdateVersion++;
            }

            var dbCalculations = await db.OrderMaturityCalculations.FirstOrDefaultAsync(c => c.Id == this.aID.Id);
            // The current calculation must already be stored, because this method only updates it.
            if (dbCalculations == null)
                throw new Exception(jfo.bLI());

            decimal totalOrderMaturityAmount = this.L();
            // The days are floored, so 12.7 becomes 12 and -0.5 becomes -1. decimal.Parse throws
            // on text that is not a number.
            int maturityDays = (int)Math.Floor(decimal.Parse(this.aIL.Text));
            DateTime effectiveDate = this.j();

            dbCalculations.EffectiveFromDate = effectiveDate;
            dbCalculations.MaturityDate = DateTimeHelper.ToGregorianDate(this.aIk.Text);
            dbCalculations.MaturityDays = maturityDays;
            dbCalculations.TotalAmount = totalOrderMaturityAmount;
            dbCalculations.UpdateServerDateTime = DateTime.Now;
            dbCalculations.UpdatedBy = Session.Current.UserId;
            dbCalculations.UpdateVersion++;
            dbCalculations.IsActive = true;
            dbCalculations.ActualCustomerBalance = this.aIG;
            dbCalculations.UsedCustomerBalance = this.aIH;
            dbCalculations.IsCustomerDebtor = this.aIz.Checked;
            dbCalculations.LastInvoiceDate = this.aIi;
            dbCalculations.Description = this.aia.Text;

            // All existing detail rows are removed and rebuilt from aIE. Nothing is saved here;
            // the changes stay on db until it is saved.
            var deleteDetails = db.OrderMaturityDetails.Where(d => d.OrderMaturityCalculationId == dbCalculations.Id);
            db.OrderMaturityDetails.RemoveRange(deleteDetails);

            foreach (var item in this.aIE)
            {
                db.OrderMaturityDetails.Add(new OrderMaturityDetails
                {
                    OrderMaturityCalculationId = dbCalculations.Id,
                    SourceTypeId = A(item.PaymentType),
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
            var order = await db.Orders.FirstOrDefaultAsync(o => o.Id == this.aIc.Id);
            if (order == null)
                throw new Exception(jfo.bLi());

            if (decimal.TryParse(this.aIL.Text, out decimal months))
            {
                // This floors the same way as the saved calculation, so the order and its
                // calculation keep the same day count.
                order.MaturityDays = (int)Math.Floor(months);
            }
            else
            {
                throw new Exception(jfo.bLJ());
            }

            order.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
            order.UpdatedBy = Session.Current.UserId;
            order.UpdateVersion++;
        }
    }
}
