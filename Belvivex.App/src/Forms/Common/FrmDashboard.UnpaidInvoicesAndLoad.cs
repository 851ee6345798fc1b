/*
 * Fills the dashboard's cards with data from the database, scoped to the current session's company
 * and fiscal year. LoadDashboardAsync starts one loader for each card key present in _cards and
 * runs them at the same time. For overdue sales invoices, three queries with the same filter
 * return the oldest four rows, the match count and the payable total, which become a Persian
 * tooltip on the card keyed by ela.jfo.IO(). After all loaders finish, shortcuts and layout are
 * refreshed and _isLoaded is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.Common
{
    public partial class FrmDashboard : BaseForm
    {
        /// <summary>
        /// The three queries are awaited one after another because they share one DbContext, which
        /// does not support concurrent operations.
        /// </summary>
        private async Task LoadOldestUnpaidSalesInvoicesAsync()
        {
            try
            {
                // The context is created per call and disposed when the method ends, so loaders
                // running concurrently do not share this one.
                using var context = _dbContextFactory.CreateDbContext();

                // Takes at most four rows, oldest DocDate first, with DocNo breaking ties. A null
                // SettlementAmount counts as 0, so an invoice with no settlement is included.
                var oldInvoices = await context.Invoices
                    .Where(i => i.CompanyId == Session.Current.CompanyId
                             && i.FiscalYearId == Session.Current.FiscalYearId
                             && i.InvoiceTypeId == 1L
                             && i.SettlementStatusId != 3L
                             && (i.SettlementAmount ?? 0m) < i.PayableAmount)
                    .OrderBy(i => i.DocDate)
                    .ThenBy(i => i.DocNo)
                    .Select(i => new
                    {
                        i.DocNo,
                        RemainingAmount = i.PayableAmount - (i.SettlementAmount ?? 0m),
                        i.DocDate
                    })
                    .Take(4)
                    .ToListAsync();

                // Uses the same filter as above but counts every match, not just the four listed
                // rows.
                var oldInvoicesCont = await context.Invoices
                    .Where(i => i.CompanyId == Session.Current.CompanyId
                             && i.FiscalYearId == Session.Current.FiscalYearId
                             && i.InvoiceTypeId == 1L
                             && i.SettlementStatusId != 3L
                             && (i.SettlementAmount ?? 0m) < i.PayableAmount)
                    .CountAsync();

                // Adds the full PayableAmount, not the remaining amount. For payable 1000 with 400
                // settled, the row shows 600 while the total adds 1000.
                var oldInvoicesTotalAmount = await context.Invoices
                    .Where(i => i.CompanyId == Session.Current.CompanyId
                             && i.FiscalYearId == Session.Current.FiscalYearId
                             && i.InvoiceTypeId == 1L
                             && i.SettlementStatusId != 3L
                             && (i.SettlementAmount ?? 0m) < i.PayableAmount)
                    .SumAsync(i => i.PayableAmount);

                // Tooltip
                string tooltip = $@"🔴 تعداد اینوایس قدیمی معوق: {oldInvoicesCont:N0}
💰 مجموع مبالغ: {oldInvoicesTotalAmount:N0} {AppSettingsHolder.GetCurrencyName()}";

                if (oldInvoices.Any())
                {
                    foreach (var i in oldInvoices)
                    {
                        var farsDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(i.DocDate);
                        tooltip += $@"
- شماره اینوایس: {i.DocNo} | تاریخ: {farsDate} | مبلغ مانده: {i.RemainingAmount:N0} {AppSettingsHolder.GetCurrencyName()}";
                    }

                    // With 7 matches, four rows are listed and then "and 3 more" is appended.
                    if (oldInvoicesCont > 4)
                        tooltip += $@"
... و {oldInvoicesCont - 4} مورد دیگر";
                }
                else
                    tooltip += @"✅ اینوایس فروشی معوقه وجود نداره";

                SetCardTooltip(ela.jfo.IO(), tooltip);
            }
            catch (Exception ex)
            {
                // On any failure the card shows an error text instead of partial data, and the
                // exception is logged.
                SetCardTooltip(ela.jfo.IO(), "خطا در بارگذاری اطلاعات قدیمی ترین اینوایس ها");
                AppLogger.LogError(ex);
            }
        }

        public async Task LoadDashboardAsync()
        {
            // Only cards present in _cards get a loader, so absent cards run no queries.
            var tasks = new List<Task>();

            if (_cards.ContainsKey(ela.jfo.Im()))
                tasks.Add(LoadPendingInvoicesAsync());

            if (_cards.ContainsKey(ela.jfo.IO()))
                tasks.Add(LoadOldestUnpaidSalesInvoicesAsync());
            
            if (_cards.ContainsKey(ela.jfo.IP()))
                tasks.Add(LoadDebtorCustomersAsync());

            if (_cards.ContainsKey(ela.jfo.IQ()))
                tasks.Add(LoadRecentSaleOrdersAsync());

            if (_cards.ContainsKey(ela.jfo.Ir()))
                tasks.Add(LoadRecentSaleInvoicesAsync());

            if (_cards.ContainsKey(ela.jfo.Is()))
                tasks.Add(LoadRecentPurchaseInvoicesAsync());

            if (_cards.ContainsKey(ela.jfo.IU()))
                tasks.Add(LoadBirthdayAndStatisticsAsync());

            if (_cards.ContainsKey(ela.jfo.Iv()))
                tasks.Add(LoadReturnedChequesAsync());

            if (_cards.ContainsKey(ela.jfo.IX()))
                tasks.Add(getMinRequiredProduct());

            // Waits for every loader. If any loader throws, the exception surfaces here after all
            // have finished, and the steps below are skipped.
            await Task.WhenAll(tasks);

            AddShortcuts();
            UpdateDashboardLayout();
            // Set only after every loader and the layout update have completed without throwing.
            _isLoaded = true;
        }
    }
}
