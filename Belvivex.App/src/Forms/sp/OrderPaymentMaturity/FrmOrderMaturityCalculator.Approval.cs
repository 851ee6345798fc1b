/*
 * Routes the order maturity form's approval steps and saves a maturity calculation. Three
 * parameterless steps forward to local approval routines for currency, invoice and receipt note,
 * and a fourth returns the result of a currency data analysis. The sign of a total decides whether
 * a payment or a receipt is created. Saving retires the order's active calculations and writes a
 * new one with its detail rows, reading values from form labels, currentOrder and
 * maturityDetailItems.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        #region Private Method
        private Task Module1()
        {
            return LocalApproveCurrency();
        }

        private Task Module2()
        {
            return LocalApproveInvoice();
        }

        private Task Module3()
        {
            return LocalApproveReceiptNote();
        }

        private async Task<bool> Module4()
        {
            return await LocalAnalyzeCurrencyData();
        }

        private async Task ApproveCurrencyAmount(decimal totalAmount)
        {
            try
            {
                if (currentOrder == null)
                    return;

                // Only a negative total creates a payment, and the amount is passed on; zero or a
                // positive total creates a receipt, so -500 gives a payment and 0 gives a receipt.
                if (totalAmount < 0)
                    CreateNewPayment(totalAmount);
                else
                    CreateNewReceipt();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // On failure the from-date label falls back to the order's document date, or today
                // if no order is loaded, shown as a Persian date, and its caption is marked with
                // the theme's danger color.
                lblFromDate.Text = DateTimeHelper.ToPersianDate(currentOrder?.DocDate ?? DateTime.Now);
                SetControlColor(lblFromDateCaption, Session.CurrentTheme.DangerBackColor, Color.White, true);
            }
        }

        private async Task LocalSaveData(DBContext db)
        {
            var existingRecords = await db.OrderMaturityCalculations
                .Where(x => x.OrderId == currentOrder.Id && x.IsActive == true)
                .ToListAsync();

            // Earlier active calculations for this order are soft-retired, not deleted, and those
            // changes are written in the same SaveChangesAsync as the new row.
            foreach (var record in existingRecords)
            {
                record.IsActive = false;
                record.UpdateServerDateTime = DateTime.Now;
                record.UpdatedBy = Session.Current.UserId;
                record.UpdateVersion++;
            }
            decimal totalAmount = TotalAmount();
            // The label text is parsed as a decimal and floored, so 37.6 becomes 37; a non-numeric
            // label makes decimal.Parse throw before anything is saved.
            int maturityDays = (int)Math.Floor(decimal.Parse(lblMaturityDays.Text));
            var effectiveFromDate = Fromdate();
            var newCalc = new OrderMaturityCalculations
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                OrderId = currentOrder.Id,
                DocDate = DateTime.Now,
                EffectiveFromDate = effectiveFromDate,
                MaturityDate = DateTimeHelper.ToGregorianDate(lblMaturityDate.Text),
                MaturityDays = maturityDays,
                TotalAmount = totalAmount,
                IsActive = true,
                InsertedBy = Session.Current.UserId,
                UpdateVersion = 0,
                ActualCustomerBalance = actualCustomerBalance,
                UsedCustomerBalance = usedCustomerBalance,
                IsCustomerDebtor = chkIsCustomerDebtor.Checked,
                LastInvoiceDate = lastInvoiceDate,
                Description = txtDescription.Text,
            };
            db.OrderMaturityCalculations.Add(newCalc);
            // Saving here lets the database assign newCalc.Id, which the detail rows below use as
            // their foreign key.
            await db.SaveChangesAsync();
            // Detail rows are only added to the context here, so a later SaveChangesAsync on db is
            // needed to write them.
            foreach (var item in maturityDetailItems)
            {
                db.OrderMaturityDetails.Add(new OrderMaturityDetails
                {
                    OrderMaturityCalculationId = newCalc.Id,
                    SourceTypeId = GetSourceTypeId(item.PaymentType),
                    EffectiveDate = item.EffectiveDateValue,
                    Amount = item.Amount,
                    DaysDifference = item.DaysDiff,
                    WeightedDays = item.WeightedDays,
                    StatusId = (int)item.Status,
                    Description = item.Description,
                });
            }
        }

        #endregion
    }
}
