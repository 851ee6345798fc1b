/*
 * Builds the print data for one invoice maturity calculation. It loads the calculation with its
 * invoice, customer, address and warehouse, then reads that calculation's detail rows. It derives
 * totals, per-settlement-type sums, counts and percentages, and averages from those rows. Header
 * fields and totals are flattened into one model and passed, with the detail rows, to
 * BuildReportResultAsync. A missing calculation or any exception yields an empty ReportResult.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using System.Data;
using InvoiceMaturityCalculations = Belvivex.Core.Data.Models.InvoiceMaturityCalculations;
using InvoiceMaturityDetails = Belvivex.Core.Data.Models.InvoiceMaturityDetails;

namespace Belvivex.App.Modules.PrintModule.Services;

/// <summary>
/// Fetches report data from various sources and transforms to a generic ReportResult
/// </summary>
public partial class ReportDataService : IReportDataService
{

    /// <summary>
    /// Returns a ReportResult whose Header and CompanyInfo are null and whose Details list is empty
    /// in two cases: when the id matches no calculation, and when any step throws. The result alone
    /// therefore does not tell a caller which of the two happened.
    /// </summary>
    public async Task<ReportResult> GetInvoiceMaturityReportDataAsync(long invoiceMaturityCalculationId)
    {
        // Everything, including the header projection that dereferences calculation.Invoice, runs
        // inside this try. A calculation without an invoice throws here and ends in the catch
        // below.
        try
        {
            // Each call creates its own context from the factory, and the using declaration
            // disposes it when the method returns.
            using var context = _dbContextFactory.CreateDbContext();

            // Fetch the header calculation record
            var calculation = await context.InvoiceMaturityCalculations
                .AsNoTracking()
                .Include(c => c.Invoice)
                .ThenInclude(i => i.PersonFloatAccount)
                .ThenInclude(fa => fa.Person)
                .ThenInclude(p => p.Province)
                .Include(c => c.Invoice)
                .ThenInclude(i => i.PersonFloatAccount)
                .ThenInclude(fa => fa.Person)
                .ThenInclude(p => p.County)
                .Include(c => c.Invoice)
                .ThenInclude(i => i.Warehouse)
                .FirstOrDefaultAsync(c => c.Id == invoiceMaturityCalculationId);

            // Detail rows are never queried for an unknown id; the method returns straight away.
            if (calculation == null)
            {
                // The same empty shape is returned from the catch block.
                return new ReportResult
                {
                    Header = null,
                    Details = [],
                    CompanyInfo = null
                };
            }

            // Fetch all detail records for this calculation
            var projectedDetails = await context.InvoiceMaturityDetails
                .Where(d => d.InvoiceMaturityCalculationId == invoiceMaturityCalculationId)
                .OrderBy(d => d.Id)
                .Select(d => new
                {
                    d.Id,
                    d.SourceTypeId,
                    d.EffectiveDate,
                    d.Amount,
                    d.DaysDifference,
                    d.WeightedDays,
                    d.InvoiceSettlementId,
                    InvoiceDocNo = calculation.Invoice.DocNo,
                    InvoiceDocDate = calculation.Invoice.DocDate
                })
                .ToListAsync();

            // The Persian-date fields are added after ToListAsync, so DateTimeHelper runs on
            // materialized values rather than inside the database query. InvoiceDocNo and
            // InvoiceDocDate come from the already-loaded calculation, so every row carries the
            // same invoice values.
            var details = projectedDetails
                .Select(d => new
                {
                    d.Id,
                    d.SourceTypeId,
                    d.EffectiveDate,
                    EffectiveDatePersian = DateTimeHelper.ToPersianDate(d.EffectiveDate),
                    d.Amount,
                    d.DaysDifference,
                    d.WeightedDays,
                    d.InvoiceSettlementId,
                    d.InvoiceDocNo,
                    d.InvoiceDocDate,
                    InvoiceDocDatePersian = DateTimeHelper.ToPersianDate(d.InvoiceDocDate)
                })
                .ToList();

            // Any missing link from the invoice to the float account, person, province, county or
            // warehouse gives an empty string instead of throwing. Both generated-date fields read
            // DateTime.Now, which is local time.
            var header = new
            {
                CalculationId = calculation.Id,
                CalculationDocDate = calculation.DocDate,
                CalculationDocDatePersian = DateTimeHelper.ToPersianDate(calculation.DocDate),
                MaturityDate = calculation.MaturityDate,
                MaturityDatePersian = DateTimeHelper.ToPersianDate(calculation.MaturityDate),
                MaturityDays = calculation.MaturityDays,
                TotalAmount = calculation.TotalAmount,

                InvoiceId = calculation.Invoice!.Id,
                InvoiceDocNo = calculation.Invoice.DocNo,
                InvoiceDocDate = calculation.Invoice.DocDate,
                InvoiceDocDatePersian = DateTimeHelper.ToPersianDate(calculation.Invoice.DocDate),
                InvoiceDescription = calculation.Invoice.Description,
                InvoicePayableAmount = calculation.Invoice.PayableAmount,

                PersonCode = calculation.Invoice.PersonFloatAccount?.Person?.Code ?? string.Empty,
                PersonName = calculation.Invoice.PersonFloatAccount?.Person?.Name ?? string.Empty,
                PersonFloatAccountCode = calculation.Invoice.PersonFloatAccount?.Code ?? string.Empty,
                PersonFloatAccountName = calculation.Invoice.PersonFloatAccount?.Name ?? string.Empty,
                MobileNumber = calculation.Invoice.PersonFloatAccount?.Person?.MobileNumber ?? string.Empty,
                PhoneNumber = calculation.Invoice.PersonFloatAccount?.Person?.PhoneNumber ?? string.Empty,
                ProvinceName = calculation.Invoice.PersonFloatAccount?.Person?.Province?.Name ?? string.Empty,
                CountyName = calculation.Invoice.PersonFloatAccount?.Person?.County?.Name ?? string.Empty,
                PostalCode = calculation.Invoice.PersonFloatAccount?.Person?.PostalCode ?? string.Empty,
                Address = calculation.Invoice.PersonFloatAccount?.Person?.Address ?? string.Empty,
                WarehouseName = calculation.Invoice.Warehouse?.Name ?? string.Empty,

                ReportGeneratedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ReportGeneratedPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                ReportType = "Invoice Maturity Report",
                calculation.Invoice.CompanyId
            };

            // Sums and counts are taken over the in-memory rows. A row whose SourceTypeId matches
            // none of the four settlement types still counts toward TotalItems and TotalAmount but
            // falls in no bucket, so the four amounts can add up to less than TotalAmount. A null
            // WeightedDays counts as 0 in TotalWeightedDays.
            var totals = new
            {
                TotalItems = details.Count,
                TotalAmount = details.Sum(d => d.Amount),
                TotalDaysDifference = details.Sum(d => d.DaysDifference),
                TotalWeightedDays = details.Sum(d => d.WeightedDays ?? 0),
                CashPaymentAmount = details.Where(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.Cash).Sum(d => d.Amount),
                BankDepositAmount = details.Where(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.BankDeposit).Sum(d => d.Amount),
                PosMachineAmount = details.Where(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.Pos).Sum(d => d.Amount),
                CheckReceiptAmount = details.Where(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.Check).Sum(d => d.Amount),
                CashPaymentCount = details.Count(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.Cash),
                BankDepositCount = details.Count(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.BankDeposit),
                PosMachineCount = details.Count(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.Pos),
                CheckReceiptCount = details.Count(d => d.SourceTypeId == (byte)OtherEnums.SettlementTypes.Check)
            };

            // Header fields and totals are merged into one flat object. The detail total is
            // renamed TotalAmount_detail because an anonymous type cannot hold two members named
            // TotalAmount. Mobile and phone numbers go through MobileNumberFormatter.Format first
            // and the character-set fix second. Each percentage is zero when the detail total is
            // not positive, which avoids division by zero. AverageDaysDifference is rounded to
            // whole days; for example, 10 and 25 average 17.5, which Math.Round's default midpoint
            // rule turns into 18. AverageWeightedDays is a plain mean over rows with nulls counted
            // as 0, so 40 and null give 20. It is zero when there are no rows or their amounts sum
            // to zero or less.
            var model = new
            {
                header.CalculationId,
                header.CalculationDocDate,
                header.CalculationDocDatePersian,
                header.MaturityDate,
                header.MaturityDatePersian,
                header.MaturityDays,
                header.TotalAmount,

                header.InvoiceId,
                header.InvoiceDocNo,
                header.InvoiceDocDate,
                header.InvoiceDocDatePersian,
                header.InvoiceDescription,
                header.InvoicePayableAmount,

                header.PersonCode,
                header.PersonName,
                header.PersonFloatAccountCode,
                header.PersonFloatAccountName,
                MobileNumber = CharFixStringHelper.FixIranMobileNumberCharSet(MobileNumberFormatter.Format(header.MobileNumber)),
                PhoneNumber = CharFixStringHelper.FixIranMobileNumberCharSet(MobileNumberFormatter.Format(header.PhoneNumber)),
                header.ProvinceName,
                header.CountyName,
                header.PostalCode,
                header.Address,
                header.WarehouseName,

                header.ReportGeneratedDate,
                header.ReportGeneratedPersianDate,
                header.ReportType,
                CurrencyName = AppSettingsHolder.GetCurrencyName(),
                GeneratedDate = DateTimeHelper.GetCurrentPersianDate(),

                totals.TotalItems,
                TotalAmount_detail = totals.TotalAmount,
                totals.TotalDaysDifference,
                totals.TotalWeightedDays,
                totals.CashPaymentAmount,
                totals.BankDepositAmount,
                totals.PosMachineAmount,
                totals.CheckReceiptAmount,
                totals.CashPaymentCount,
                totals.BankDepositCount,
                totals.PosMachineCount,
                totals.CheckReceiptCount,
                CashPaymentPercentage = totals.TotalAmount > 0 ? Math.Round((totals.CashPaymentAmount / totals.TotalAmount) * 100, 2) : 0,
                BankDepositPercentage = totals.TotalAmount > 0 ? Math.Round((totals.BankDepositAmount / totals.TotalAmount) * 100, 2) : 0,
                PosMachinePercentage = totals.TotalAmount > 0 ? Math.Round((totals.PosMachineAmount / totals.TotalAmount) * 100, 2) : 0,
                CheckReceiptPercentage = totals.TotalAmount > 0 ? Math.Round((totals.CheckReceiptAmount / totals.TotalAmount) * 100, 2) : 0,
                AverageDaysDifference = details.Any() ? Math.Round(details.Average(d => d.DaysDifference), 0) : 0,
                AverageWeightedDays = details.Any() && details.Sum(d => d.Amount) > 0 ? Math.Round(details.Average(d => d.WeightedDays ?? 0), 2) : 0
            };

            // The company id comes from the invoice. The detail rows are cast to object so the
            // anonymous type fits the list parameter.
            var result = await BuildReportResultAsync(header.CompanyId, null, model, details.Cast<object>().ToList());
            return result;
        }
        catch (Exception ex)
        {
            // The exception is logged and then swallowed, so callers see only the empty result.
            AppLogger.LogError(ex);
            // This has the same shape as the not-found result above.
            return new ReportResult
            {
                Header = null,
                Details = [],
                CompanyInfo = null
            };
        }
    }
}
