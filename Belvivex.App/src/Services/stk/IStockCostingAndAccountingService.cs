/*
 * Declares the stock costing and accounting steps: pricing stock documents, creating accounting
 * entries from priced documents, and a combined run that returns both counts. Each step takes the
 * caller's DBContext and an optional list of as-of dates that defaults to null.
 */
using Belvivex.Core.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belvivex.App.Services.stk
{
    public interface IStockCostingAndAccountingService
    {
        Task<(bool Success, string ErrorMessage, int PricedCount, int AccountingCount)> RunCostingAndAccountingAsync(
            DBContext context,
            List<DateTime>? asOfDates = null,
            bool recreateAccountingDocs = false);

        Task<(bool Success, string ErrorMessage, int PricedCount)> PriceStockDocumentsAsync(
            DBContext context,
            List<DateTime>? asOfDates = null);

        /// <summary>
        /// The run can be narrowed to given stock document ids. Progress is reported as current,
        /// total, message and details when a reporter is passed.
        /// </summary>
        Task<(bool Success, string ErrorMessage, int AccountingCount)> CreateAccountingFromPricedDocumentsAsync(
            DBContext context,
            List<long>? stockDocIds = null,
            List<DateTime>? asOfDates = null,
            bool recreate = false,
            IProgress<(int Current, int Total, string Message, string Details)>? progress = null);
    }
}
