/*
 * Builds the printable maturity-calculation report for one calculation id. It loads the
 * calculation with its order, the order's person and that person's province and county, then loads
 * the calculation's detail rows. The header is an anonymous object that combines calculation,
 * order and person fields, Persian-calendar dates, per-source-type amount totals and a few derived
 * figures. The header and the detail rows are passed to BuildReportResultAsync, which produces the
 * ReportResult. Each call opens its own short-lived context from the factory.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;

using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Modules.PrintModule.Services
{
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// Factory the report method uses to open a new context for each call, so a call's queries
        /// do not depend on a context shared with other work.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Injected context that the constructor stores alongside the factory.
        /// </summary>
        private readonly DBContext _context;

        /// <summary>
        /// Both dependencies are only stored here; no database work happens until a report method
        /// is called.
        /// </summary>
        public ReportDataService(IDbContextFactory<DBContext> dbContextFactory, DBContext context)
        {
            _dbContextFactory = dbContextFactory;
            _context = context;
        }

        /// <summary>
        /// Returns a report with a null header and empty details both when no calculation has the
        /// given id and when any exception is thrown. A caller therefore cannot tell "not found"
        /// from "failed" by the result alone.
        /// </summary>
        public async Task<ReportResult> GetMaturityCalculationReportAsync(long calculationId)
        {
            try
            {
                // The using declaration disposes the context when the method exits, which is after
                // BuildReportResultAsync has been awaited.
                using var dbContext = _dbContextFactory.CreateDbContext();
                // Each ThenInclude chain restarts from Order because one chain can follow only a
                // single path. This gives three paths: the person's province, the person's county
                // and the warehouse. AsNoTracking suits a read-only report, and
                // FirstOrDefaultAsync yields null when the id matches nothing.
                var calculation = await dbContext.OrderMaturityCalculations
                    .AsNoTracking()
                    .Include(c => c.Order)
                    .ThenInclude(o => o.PersonFloatAccount)
                    .ThenInclude(f => f.Person)
                    .ThenInclude(p => p.Province)
                    .Include(c => c.Order)
                    .ThenInclude(o => o.PersonFloatAccount)
                    .ThenInclude(f => f.Person)
                    .ThenInclude(p => p.County)
                    .Include(c => c.Order)
                    .ThenInclude(o => o.Warehouse)
                    .FirstOrDefaultAsync(c => c.Id == calculationId);

                // The not-found result has the same shape as the failure result in the catch
                // block.
                if (calculation == null)
                    return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };

                // Fetch details from database
                var detailsData = await dbContext.OrderMaturityDetails
                    .Where(d => d.OrderMaturityCalculationId == calculationId)
                    .OrderBy(d => d.Id)
                    .Select(d => new
                    {
                        d.Id,
                        d.SourceTypeId,
                        d.EffectiveDate,
                        d.Amount,
                        d.DaysDifference,
                        d.WeightedDays,
                        d.StatusId,
                        d.Description,
                        OrderDocNo = calculation.Order.DocNo, // Use parent order doc no
                        OrderDocDate = calculation.Order.DocDate // Use parent order doc date
                    })
                .ToListAsync();

                // Rows come from the query above, sorted by Id. Every row carries the parent
                // order's DocNo and DocDate, taken from the already loaded calculation, so all
                // rows hold the same values. This list supplies the report's detail rows and is
                // also the source of the per-type sums below.
                var sourceTypeedDetails = detailsData.Select(d => new
                {
                    d.Id,
                    d.SourceTypeId,
                    d.EffectiveDate,
                    d.Amount,
                    d.DaysDifference,
                    d.WeightedDays,
                    d.StatusId,
                    d.Description,
                    d.OrderDocNo,
                    d.OrderDocDate
                }).ToList();

                // The two customer balances are sign-flipped for display, so a stored -1500 prints
                // as 1500. Person and account fields fall back to an empty string when any link in
                // the chain is null. LastInvoiceDatePersian stays null when there is no last
                // invoice. Each amount field sums the detail rows of one SourceTypeId from 1 to 6,
                // and a type with no rows sums to 0.
                var data = new
                {
                    CalculationId = calculation.Id,
                    CalculationDocDate = calculation.DocDate,
                    CalculationDocDatePersian = DateTimeHelper.ToPersianDate(calculation.DocDate),
                    EffectiveFromDate = calculation.EffectiveFromDate,
                    EffectiveFromDatePersian = DateTimeHelper.ToPersianDate(calculation.EffectiveFromDate),
                    MaturityDate = calculation.MaturityDate,
                    MaturityDatePersian = DateTimeHelper.ToPersianDate(calculation.MaturityDate),
                    MaturityDays = calculation.MaturityDays,
                    ReceivableTotalAmount = calculation.TotalAmount,
                    ActualCustomerBalance = calculation.ActualCustomerBalance * -1,
                    UsedCustomerBalance = calculation.UsedCustomerBalance * -1,
                    IsCustomerDebtor = calculation.IsCustomerDebtor,
                    LastInvoiceDate = calculation.LastInvoiceDate,
                    LastInvoiceDatePersian = calculation.LastInvoiceDate.HasValue ? DateTimeHelper.ToPersianDate(calculation.LastInvoiceDate.Value) : null,
                    CalculationDescription = calculation.Description,
                    OrderId = calculation.Order.Id,
                    OrderDocNo = calculation.Order.DocNo,
                    OrderDocDate = calculation.Order.DocDate,
                    OrderDocDatePersian = DateTimeHelper.ToPersianDate(calculation.Order.DocDate),
                    OrderDescription = calculation.Order.Description,
                    OrderTotalAmount = calculation.Order.TotalAmount,

                    PersonCode = calculation.Order.PersonFloatAccount?.Person?.Code ?? string.Empty,
                    PersonName = calculation.Order.PersonFloatAccount?.Person?.Name ?? string.Empty,
                    PersonFloatAccountCode = calculation.Order.PersonFloatAccount?.Code ?? string.Empty,
                    PersonFloatAccountName = calculation.Order.PersonFloatAccount?.Name ?? string.Empty,
                    MobileNumber = calculation.Order.PersonFloatAccount?.Person?.MobileNumber ?? string.Empty,
                    PhoneNumber = calculation.Order.PersonFloatAccount?.Person?.PhoneNumber ?? string.Empty,
                    ProvinceName = calculation.Order.PersonFloatAccount?.Person?.Province?.Name ?? string.Empty,
                    CountyName = calculation.Order.PersonFloatAccount?.Person?.County?.Name ?? string.Empty,
                    PostalCode = calculation.Order.PersonFloatAccount?.Person?.PostalCode ?? string.Empty,
                    Address = calculation.Order.PersonFloatAccount?.Person?.Address ?? string.Empty,

                    // Report metadata
                    ReportGeneratedDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    ReportGeneratedPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),

                    ReportType = "SaleInvoiceReport",

                    CurrencyName = AppSettingsHolder.GetCurrencyName(),
                    CurrentDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.GetCurrentPersianDate(),

                    CashPaymentAmount = sourceTypeedDetails.Where(d => d.SourceTypeId == 1).Sum(d => d.Amount),
                    BankDepositAmount = sourceTypeedDetails.Where(d => d.SourceTypeId == 2).Sum(d => d.Amount),
                    PosMachineAmount = sourceTypeedDetails.Where(d => d.SourceTypeId == 3).Sum(d => d.Amount),
                    CheckReceiptAmount = sourceTypeedDetails.Where(d => d.SourceTypeId == 4).Sum(d => d.Amount),
                    SuggestedAmount = sourceTypeedDetails.Where(d => d.SourceTypeId == 5).Sum(d => d.Amount),
                    NegotiatedAmount = sourceTypeedDetails.Where(d => d.SourceTypeId == 6).Sum(d => d.Amount),

                };

                // Calculate individual technical metrics
                decimal usedPercentage = calculation.TotalAmount > 0 ? Math.Round(calculation.UsedCustomerBalance / calculation.TotalAmount * 100, 2) : 0;
                // Both figures use the stored, unflipped balances. With TotalAmount 2000 and
                // UsedCustomerBalance 500, the percentage above is 500 / 2000 * 100 = 25.00,
                // rounded to two places. A TotalAmount of zero or less gives 0 instead of
                // dividing. With ActualCustomerBalance 1500, the remaining balance is 1500 - 500 =
                // 1000.
                decimal remainingBalance = calculation.ActualCustomerBalance - calculation.UsedCustomerBalance;

                // Final enrichment for the report header
                var fullReportData = new
                {
                    data.CalculationId,
                    data.CalculationDocDate,
                    data.CalculationDocDatePersian,
                    data.EffectiveFromDate,
                    data.EffectiveFromDatePersian,
                    data.MaturityDate,
                    data.MaturityDatePersian,
                    data.MaturityDays,
                    data.ReceivableTotalAmount,
                    data.ActualCustomerBalance,
                    data.UsedCustomerBalance,
                    data.IsCustomerDebtor,
                    data.LastInvoiceDate,
                    data.LastInvoiceDatePersian,
                    data.CalculationDescription,
                    data.OrderId,
                    data.OrderDocNo,
                    data.OrderDocDate,
                    data.OrderDocDatePersian,
                    data.OrderDescription,
                    data.OrderTotalAmount,
                    data.PersonCode,
                    data.PersonName,
                    data.PersonFloatAccountCode,
                    data.PersonFloatAccountName,
                    MobileNumber = "«" + Belvivex.App.Utilities.Helpers.MobileNumberFormatter.Format(data.MobileNumber) + "«",
                    PhoneNumber = "«" + Belvivex.App.Utilities.Helpers.MobileNumberFormatter.Format(data.PhoneNumber) + "«",
                    data.ProvinceName,
                    data.CountyName,
                    data.PostalCode,
                    data.Address,
                    data.ReportGeneratedDate,
                    data.ReportGeneratedPersianDate,
                    data.ReportType,
                    data.CurrencyName,
                    data.CurrentDate,
                    data.CashPaymentAmount,
                    data.BankDepositAmount,
                    data.PosMachineAmount,
                    data.CheckReceiptAmount,
                    data.SuggestedAmount,
                    data.NegotiatedAmount,
                    // Individual technical metrics
                    UsedBalancePercentage = usedPercentage,
                    RemainingBalance = remainingBalance,
                    DebtorStatus = calculation.IsCustomerDebtor ? "بدهکار" : "بستانکار"
                };

                // The header copies every field of data and reformats both phone numbers through
                // MobileNumberFormatter, wrapping each in a « character on both sides. It then
                // adds the percentage, the remaining balance and one of two fixed status labels
                // chosen by IsCustomerDebtor. The details are cast to object for the generic list
                // that BuildReportResultAsync takes, and the company id comes from the order.
                return await BuildReportResultAsync(calculation.Order.CompanyId, null, fullReportData, sourceTypeedDetails.Cast<object>().ToList());
            }
            catch (Exception ex)
            {
                // Any exception from the queries or from building the result is logged. The caller
                // then gets the same empty result as for a missing calculation, and nothing is
                // rethrown.
                AppLogger.LogError(ex);
                return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };
            }
        }
    }
}
