/*
 * Builds the data for an account card report for one float account. The data has an
 * opening-balance row, one row per document detail line in the date range with a running balance,
 * and a flat header with account, person, totals and date-range fields. A single context first
 * sums debit minus credit before fromDate, then loads the filtered and ordered lines, then looks
 * up the account and its person. The anonymous header and rows go, with the account's CompanyId,
 * to BuildReportResultAsync. A non-positive id, an unknown account or any caught exception yields
 * a result with a null header and empty details.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services;

/// <summary>
/// Service for retrieving report data for account card reports
/// </summary>
public partial class ReportDataService : IReportDataService
{
    /// <summary>
    /// Get account card report data
    /// </summary>
    public async Task<ReportResult> GetAccountCardReportData(object headerData, long floatAccountId, DateTime? fromDate, DateTime? toDate)
    {
        // Any exception inside this block is logged and replaced by the empty result, so callers
        // get an empty report rather than the exception.
        try
        {
            // Return empty data if no account selected
            if (floatAccountId <= 0)
            {
                // A zero or negative id returns before any database access. The same empty shape
                // is also returned for an unknown account and after an exception.
                return new ReportResult
                {
                    Header = null,
                    Details = new List<object>(),
                    CompanyInfo = null
                };
            }
            
            // One context serves all three queries and is disposed when the method exits,
            // including on the early return for an unknown account.
            using var context = _dbContextFactory.CreateDbContext();
            
            // Calculate opening balance (before fromDate)
            decimal openingBalance = 0;
            // Without fromDate this stays null and openingBalance stays 0, so the opening row and
            // the header show empty dates and a "-" balance type.
            DateTime? openingDate = null;
            
            // Only lines dated strictly before fromDate count here. Transactions on fromDate
            // itself fall under the later >= filter, so no line is counted twice.
            if (fromDate.HasValue)
            {
                // Debit minus credit is summed on the database side. For example, earlier lines
                // with debit 500 and credit 200 give an opening balance of 300.
                var openingBalanceQuery = context.AccDocDetails
                    .Where(dd => dd.FloatAccountId == floatAccountId && 
                                dd.AccDoc.DocDate < fromDate.Value)
                    .SumAsync(dd => dd.Debit - dd.Credit);
                
                openingBalance = await openingBalanceQuery;
                
                // The opening row is labelled with the day before fromDate, the last day the
                // opening sum covers.
                openingDate = fromDate.Value.AddDays(-1); // Day before fromDate
            }
            
            // Get account card transactions (detailed)
            var transactionsQuery = context.AccDocs
                .Join(context.AccDocDetails,
                      accDoc => accDoc.Id,
                      accDocDetail => accDocDetail.AccDocId,
                      (accDoc, accDocDetail) => new { accDoc, accDocDetail })
                .Where(joined => joined.accDocDetail.FloatAccountId == floatAccountId);
            
            // Both bounds are inclusive, and a missing bound leaves that side of the range open.
            if (fromDate.HasValue)
                transactionsQuery = transactionsQuery.Where(joined => joined.accDoc.DocDate >= fromDate.Value);
            
            if (toDate.HasValue)
                transactionsQuery = transactionsQuery.Where(joined => joined.accDoc.DocDate <= toDate.Value);
            
            // Ordering by date and then DocNo fixes the row order that the running balance below
            // accumulates in. When the document description is blank, the row falls back to the
            // document type name.
            var orderedTransactionsQuery = transactionsQuery
                .OrderBy(joined => joined.accDoc.DocDate)
                .ThenBy(joined => joined.accDoc.DocNo)
                .Select(joined => new
                {
                    DocumentId = joined.accDoc.Id,
                    DocumentType = joined.accDoc.AccDocType.Name,
                    DocNumber = joined.accDoc.DocNo,
                    DocDate = joined.accDoc.DocDate,
                    PersianDate = DateTimeHelper.ToPersianDate(joined.accDoc.DocDate),
                    Description = string.IsNullOrWhiteSpace(joined.accDoc.Description) ? 
                                  "" + joined.accDoc.AccDocType.Name : 
                                  joined.accDoc.Description,
                    Debit = joined.accDocDetail.Debit,
                    Credit = joined.accDocDetail.Credit
                });
            
            // The query is materialized once, and the totals, running balances, TransactionCount
            // and IsLoaded all read this list.
            var transactions = await orderedTransactionsQuery.ToListAsync();
            
            // Totals and closing balance
            decimal totalDebit = transactions.Sum(t => t.Debit);
            decimal totalCredit = transactions.Sum(t => t.Credit);
            // For example, an opening balance of 300 with debits of 1000 and credits of 400 gives
            // a closing balance of 900. When rows exist, this equals the last running balance.
            decimal closingBalance = openingBalance + totalDebit - totalCredit;
            
            // Get float account information
            var floatAccountQuery = context.FloatAccounts
                .Where(fa => fa.Id == floatAccountId)
                .Select(fa => new
                {
                    fa.Id,
                    FloatAccountCode = fa.Code,
                    FloatAccountName = fa.Name,
                    fa.FloatAccountTypeId,
                    PersonName = fa.Person != null ? fa.Person.Name : "",
                    PersonCode = fa.Person != null ? fa.Person.Code : "",
                    MobileNumber = fa.Person != null ? fa.Person.MobileNumber : "",
                    PhoneNumber = fa.Person != null ? fa.Person.PhoneNumber : "",
                    Address = fa.Person != null ? fa.Person.Address : "",
                    PersonNationalCode = fa.Person != null ? fa.Person.NationalCode : "",
                    PostalCode = fa.Person != null ? fa.Person.PostalCode : "",
                    FromDate = fromDate.HasValue ? DateTimeHelper.ToPersianDate(fromDate.Value) : "",
                    ToDate = toDate.HasValue ? DateTimeHelper.ToPersianDate(toDate.Value) : "",
                    HasDateFilter = fromDate.HasValue || toDate.HasValue,
                    DateRangeText = fromDate.HasValue && toDate.HasValue ? 
                        string.Format("  {0}  {1}", DateTimeHelper.ToPersianDate(fromDate.Value), DateTimeHelper.ToPersianDate(toDate.Value)) :
                        fromDate.HasValue ? string.Format("  {0}", DateTimeHelper.ToPersianDate(fromDate.Value)) :
                        toDate.HasValue ? string.Format("  {0}", DateTimeHelper.ToPersianDate(toDate.Value)) : "",
                    fa.CompanyId
                });
            
            // In the projection, Person fields fall back to empty strings when the account has no
            // person. Which of fromDate and toDate is present picks one of four DateRangeText
            // forms.
            var floatAccount = await floatAccountQuery.FirstOrDefaultAsync();
            
            // An unknown account id discards any loaded transactions and returns the empty result.
            if (floatAccount == null)
            {
                return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };
            }
            
            // Prepare transaction details with opening balance (simple structure)
            var details = new List<object>();
            
            // Add opening balance first
            details.Add(new
            {
                DocumentId = 0L,
                DocumentType = AppConsts.OpeningBalance,
                DocNumber = "",
                PersianDate = openingDate.HasValue ? DateTimeHelper.ToPersianDate(openingDate.Value) : "",
                Description = openingDate.HasValue ? "  " + DateTimeHelper.ToPersianDate(openingDate.Value) : "",
                Debit = 0.00m,
                Credit = 0.00m,
                RunningBalance = Math.Abs(openingBalance),
                RunningBalanceType = openingBalance > 0 ? AppConsts.Bedehkar : openingBalance < 0 ? AppConsts.Bestankar : "-"
            });
            
            // Add transactions with running calculation
            decimal runningBalance = openingBalance;
            // Each row's balance continues from openingBalance, so the rows read as one continuous
            // statement after the opening row.
            foreach (var transaction in transactions)
            {
                // Worked example: an opening balance of -200 followed by a debit of 500 gives 300,
                // shown as 300 with AppConsts.Bedehkar. A following credit of 450 gives -150,
                // shown as 150 with AppConsts.Bestankar. The amount is always shown as its
                // absolute value, and the type carries the sign, with "-" for exactly zero.
                runningBalance += transaction.Debit - transaction.Credit;
                
                // Transaction rows use the same property names as the opening row, so the report
                // template can iterate all details alike.
                details.Add(new
                {
                    DocumentId = transaction.DocumentId,
                    DocumentType = transaction.DocumentType,
                    DocNumber = transaction.DocNumber,
                    PersianDate = transaction.PersianDate,
                    Description = transaction.Description,
                    Debit = transaction.Debit,
                    Credit = transaction.Credit,
                    RunningBalance = Math.Abs(runningBalance),
                    RunningBalanceType = runningBalance > 0 ? AppConsts.Bedehkar : runningBalance < 0 ? AppConsts.Bestankar : "-"
                });
            }
            
            // Create simple header object for template (flat structure)
            var header = new
            {
                AccountId = floatAccount.Id,
                AccountCode = floatAccount.FloatAccountCode,
                AccountName = floatAccount.FloatAccountName,
                AccountTypeId = floatAccount.FloatAccountTypeId,
                // Person information
                PersonName = floatAccount.PersonName,
                PersonCode = floatAccount.PersonCode,
                MobileNumber = $"{AppSymbol.NumberLtr}{MobileNumberFormatter.Format(floatAccount.MobileNumber)}{AppSymbol.NumberLtr}",
                PhoneNumber = $"{AppSymbol.NumberLtr}{MobileNumberFormatter.Format(floatAccount.PhoneNumber)}{AppSymbol.NumberLtr}",
                Address = floatAccount.Address,
                NationalCode = floatAccount.PersonNationalCode,
                PostalCode = floatAccount.PostalCode,
                // Financial information
                TotalDebit = totalDebit,
                TotalCredit = totalCredit,
                OpeningBalance = openingBalance,
                OpeningBalanceAbs = Math.Abs(openingBalance),
                OpeningBalanceType = openingBalance > 0 ? AppConsts.Bedehkar : openingBalance < 0 ? AppConsts.Bestankar : "-",
                OpeningDate = openingDate.HasValue ? DateTimeHelper.ToPersianDate(openingDate.Value) : "",
                ClosingBalance = closingBalance,
                ClosingBalanceAbs = Math.Abs(closingBalance),
                ClosingBalanceType = closingBalance > 0 ? AppConsts.Bedehkar : closingBalance < 0 ? AppConsts.Bestankar : "-",
                // Date and filter information
                FromDate = floatAccount.FromDate,
                ToDate = floatAccount.ToDate,
                HasDateFilter = floatAccount.HasDateFilter,
                DateRangeText = floatAccount.DateRangeText,
                TransactionCount = transactions.Count(),
                IsLoaded = transactions.Any(),
                CurrentDate = DateTime.Now.ToString(AppConsts.TimeFormat),
                CurrentPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                // Currency information for dynamic header
                CurrencyUnit = Core.Dtos.AppSettingsHolder.GetCurrencyName(),
                CurrentPersianDatePlusYear = DateTimeHelper.GetCurrentPersianDate()
            };
            
            // Get company information
            return await BuildReportResultAsync(floatAccount.CompanyId, null, header, details);
        }
        catch (Exception ex)
        {
            // The error is logged here and not rethrown, so the caller sees only the empty result.
            AppLogger.LogError(ex);
            // This is the same empty shape used for a non-positive id and an unknown account.
            return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };
        }
    }
}
