/*
 * Counts and sums a person's purchase and sales amounts from accounting document lines tied to the
 * given float accounts. Results are limited to the current session's company and branch and to the
 * optional start and end date texts held in the form's fields. A second method runs the
 * worksheet's setup and loading steps in a fixed order.
 */
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.CRM;
using Belvivex.App.ViewModels.Classes;
using Belvivex.Core.Classes;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Managers.Crm;
using Belvivex.Core.Managers.Services;
using Belvivex.Core.Managers.Services.Pathways;
using Microsoft.EntityFrameworkCore;
using System.Net.Http.Json;
using System.Text.Json;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmPersonWorksheet : BaseForm
    {
        private async Task<(int buyCount, decimal buyTotal, int salesCount, decimal salesTotal)> LoadAccountingStats(
            List<long> floatAccountIds,
            Belvivex.Core.Data.DBContext db,
            CancellationToken ct)
        {
            var companyId = Session.Current.CompanyId;
            var branchId = Session.Current.BranchId;

            // An empty account list returns all zeros without querying the database.
            if (floatAccountIds.Count == 0)
                return (0, 0, 0, 0);

            // Each matching detail line becomes its own row, so the counts are per detail line,
            // not per document.
            var query =
                from doc in db.AccDocs.AsNoTracking()
                join detail in db.AccDocDetails.AsNoTracking() on doc.Id equals detail.AccDocId
                where doc.CompanyId == companyId
                      && doc.BranchId == branchId
                      && detail.FloatAccountId.HasValue
                      && floatAccountIds.Contains(detail.FloatAccountId.Value)
                select new
                {
                    doc.AccDocTypeId,
                    doc.DocDate,
                    detail.Debit,
                    detail.Credit
                };

            if (!string.IsNullOrEmpty(_statStartDateText))
            {
                var fromDate = DateTimeHelper.ToGregorianDate(_statStartDateText);
                // The start date is inclusive.
                query = query.Where(x => x.DocDate >= fromDate);
            }

            if (!string.IsNullOrEmpty(_statEndDateText))
            {
                // Moving one day past the end date's midnight makes the bound exclusive while
                // keeping the whole end day. For example, an end date of the 10th keeps rows dated
                // before the 11th at 00:00.
                var toDate = DateTimeHelper.ToGregorianDate(_statEndDateText).Date.AddDays(1);
                query = query.Where(x => x.DocDate < toDate);
            }

            var accountingRows = await query.ToListAsync(ct);

            int buyCount = 0, salesCount = 0;
            decimal buyTotal = 0, salesTotal = 0;

            foreach (var item in accountingRows)
            {
                var type = GetTradeOperationType(item.AccDocTypeId, item.Debit, item.Credit);
                // A line with Debit 0 and Credit 250 contributes 250.
                decimal amount = item.Debit > 0 ? item.Debit : item.Credit;

                // Return lines are counted with purchases, and lines of any unlisted type are
                // ignored.
                if (type == TradeOperationType.Buy || type == TradeOperationType.Return)
                {
                    buyCount++;
                    buyTotal += amount;
                }
                else if (type == TradeOperationType.Sell || type == TradeOperationType.SellReturn || type == TradeOperationType.SellCancel)
                {
                    salesCount++;
                    salesTotal += amount;
                }
            }

            return (buyCount, buyTotal, salesCount, salesTotal);
        }

        /// <summary>
        /// Each step is awaited before the next, so statistics load only after the person and the
        /// timeline have loaded.
        /// </summary>
        private async Task InitializeWorksheetAsync()
        {
            SetupControls();
            SetupGrids();
            SetupFilters();
            await LoadPersonAsync();
            FillPersonInfo();
            await LoadTimelineAsync();
            await LoadStatisticsAsync();
        }
    }
}
