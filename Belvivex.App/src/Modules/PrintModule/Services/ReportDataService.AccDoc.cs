/*
 * Builds the printable data for one accounting document: it loads the header row with its related
 * names, loads the detail rows in sort order, derives totals, counts and text labels in memory,
 * and passes one header object plus the detail list to BuildReportResultAsync. A missing document
 * and any thrown exception both end in the same empty ReportResult, so callers cannot tell the two
 * cases apart from the return value.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// سرویس تهیه داده‌های گزارش از فرم سند حسابداری
    /// Service for preparing report data from accounting document form
    /// </summary>
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// Returns the report result for the document whose Id equals accDocId; all queries and
        /// derived values share the one context created below.
        /// </summary>
        public async Task<ReportResult> PrepareReportDataAsync(long accDocId)
        {
            try
            {
                // The context is created per call and disposed when the try block exits, which
                // happens only after the awaited BuildReportResultAsync completes.
                using var context = _dbContextFactory.CreateDbContext();

                // Read-only projection into an anonymous type, so navigation names such as type,
                // branch, company and users are resolved inside the same query;
                // FirstOrDefaultAsync yields null when no row has this Id.
                var document = await context.AccDocs
                    .AsNoTracking()
                    .Where(d => d.Id == accDocId)
                    .Select(d => new
                    {
                        d.Id,
                        d.DocNo,
                        d.DocDate,
                        d.TotalDebit,
                        d.TotalCredit,
                        d.Description,
                        d.IsAutoIssued,
                        d.CustomField1,
                        d.CustomField2,
                        d.CustomField3,
                        d.SourceId,
                        AccDocTypeName = d.AccDocType.Name,
                        AccDocTypeCode = d.AccDocType.Code,
                        AccDocTypeDescription = d.AccDocType.Description,
                        d.RecordStatusTypeId,
                        BranchName = d.Branch.Name,
                        CompanyName = d.Company.Name,
                        InsertedByUser = d.InsertedByNavigation.Name,
                        InsertedDateTime = d.InsertServerDateTime,
                        UpdatedByUser = d.UpdatedByNavigation.Name,
                        UpdatedDateTime = d.UpdateServerDateTime,
                        d.CompanyId
                    })
                    .FirstOrDefaultAsync();

                // An unknown Id gives a result with no header, an empty details list and no
                // company info instead of throwing.
                if (document is null)
                    return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };

                // Turns the stored status id into a RecordStatus name for printing as the status
                // label.
                var fiscalStatus = AppEnumHelper.GetName<RecordStatus>(document.RecordStatusTypeId);

                // Detail rows are ordered by SortIndex, so every later "first" pick that breaks
                // ties relies on that order; Balance and BalanceType are computed per row in the
                // query.
                var details = await context.AccDocDetails
                    .AsNoTracking()
                    .Where(d => d.AccDocId == accDocId)
                    .OrderBy(d => d.SortIndex)
                    .Select(d => new
                    {
                        d.Id,
                        d.SortIndex,
                        d.Debit,
                        d.Credit,
                        ChartOfAccountCode = d.ChartOfAccount.Code,
                        ChartOfAccountName = d.ChartOfAccount.Name,
                        ChartOfAccountFullPath = d.ChartOfAccount.FullPath,
                        FloatAccountCode = d.FloatAccount.Code,
                        FloatAccountName = d.FloatAccount.Name,
                        FloatAccountPersonName = d.FloatAccount.Person.Name,
                        DepartmentAccountCode = d.DepartmentAccount.Code,
                        DepartmentAccountName = d.DepartmentAccount.Name,
                        ProjectAccountCode = d.ProjectAccount.Code,
                        ProjectAccountName = d.ProjectAccount.Name,
                        d.Description,
                        Balance = d.Debit - d.Credit,
                        BalanceType = d.Debit > d.Credit ? "به" :
                                      d.Debit < d.Credit ? "بس" : "تسویه"
                    })
                    .ToListAsync();

                // These sums come from the loaded detail rows, while difference below uses the
                // totals stored on the document header, so the two balances are computed from
                // separate sources.
                var totalDebit = details.Sum(x => x.Debit);
                var totalCredit = details.Sum(x => x.Credit);
                var difference = document.TotalDebit - document.TotalCredit;
                // Same three-way label rule as the per-row BalanceType: positive difference,
                // negative difference, or zero.
                var balanceType = difference > 0 ? "به" : difference < 0 ? "بس" : "تسویه";
                // Counts rows whose name is not the literal "-", so any other value, including
                // null, is counted as having that account.
                var floatAccountCount = details.Count(x => x.FloatAccountName != "-");
                var departmentAccountCount = details.Count(x => x.DepartmentAccountName != "-");
                var projectAccountCount = details.Count(x => x.ProjectAccountName != "-");
                // OrderByDescending is stable, so with debits 500, 1200, 1200 the second row
                // (first of the tie by SortIndex) wins; when every debit is 0 the first row is
                // still returned, and an empty list gives the fixed label instead.
                var firstDebitDetail = details.Any() ? details.OrderByDescending(x => x.Debit).FirstOrDefault()?.ChartOfAccountName : "نامشخص";
                var firstCreditDetail = details.Any() ? details.OrderByDescending(x => x.Credit).FirstOrDefault()?.ChartOfAccountName : "نامشخص";

                // The anonymous header carries every value the report layout reads; null text
                // fields become an empty string or the fixed unknown label so the layout never
                // receives null for them.
                var header = new
                {
                    // شناسه و اطلاعات سند
                    DocumentId = document.Id,
                    DocNo = document.DocNo,
                    DocDate = document.DocDate,
                    PersianDocDate = DateTimeHelper.ToPersianDate(document.DocDate),

                    // طبقه‌بندی و وضعیت
                    AccDocTypeName = document.AccDocTypeName,
                    AccDocTypeCode = document.AccDocTypeCode,
                    AccDocTypeDescription = document.AccDocTypeDescription,
                    BranchName = document.BranchName,
                    CompanyName = document.CompanyName,
                    FiscalStatusTypeName = fiscalStatus,

                    // توضیحات
                    Description = document.Description ?? string.Empty,
                    CustomField1 = document.CustomField1 ?? string.Empty,
                    CustomField2 = document.CustomField2 ?? string.Empty,
                    CustomField3 = document.CustomField3 ?? string.Empty,

                    // اطلاعات ثبت و ویرایش
                    InsertedByUser = document.InsertedByUser ?? "نامشخص",
                    InsertedDateTime = document.InsertedDateTime.HasValue
                        ? $"{DateTimeHelper.ToPersianDate(document.InsertedDateTime)} - {document.InsertedDateTime.Value.ToString("HH:mm")}"
                        : "نامشخص",
                    UpdatedByUser = document.UpdatedByUser ?? "نامشخص",
                    UpdatedDateTime = document.UpdatedDateTime.HasValue
                        ? $"{DateTimeHelper.ToPersianDate(document.UpdatedDateTime)} - {document.UpdatedDateTime.Value.ToString("HH:mm")}"
                        : "نامشخص",

                    // مبالغ
                    TotalDebit = document.TotalDebit,
                    TotalCredit = document.TotalCredit,
                    TotalDebitInWords = PersianNumberToWords.Convert(document.TotalDebit),
                    TotalCreditInWords = PersianNumberToWords.Convert(document.TotalCredit),
                    Balance = difference,
                    BalanceAbs = Math.Abs(difference),
                    BalanceType = balanceType,
                    BalanceInWords = PersianNumberToWords.Convert(Math.Abs(difference)),

                    // آمار کلی
                    TotalDebitSum = totalDebit,
                    TotalCreditSum = totalCredit,
                    TotalBalance = totalDebit - totalCredit,
                    ItemsCount = details.Count,
                    DebitItemsCount = details.Count(x => x.Debit > 0),
                    CreditItemsCount = details.Count(x => x.Credit > 0),
                    ZeroItemsCount = details.Count(x => x.Debit == 0 && x.Credit == 0),
                    DebitPercent = details.Count > 0 ? Math.Round((decimal)details.Count(x => x.Debit > 0) / details.Count * 100, 2) : 0,
                    CreditPercent = details.Count > 0 ? Math.Round((decimal)details.Count(x => x.Credit > 0) / details.Count * 100, 2) : 0,
                    MaxDebit = details.Any() ? details.Max(x => x.Debit) : 0,
                    MaxCredit = details.Any() ? details.Max(x => x.Credit) : 0,
                    FirstDebitDetail = firstDebitDetail,
                    FirstCreditDetail = firstCreditDetail,
                    FloatAccountCount = floatAccountCount,
                    DepartmentAccountCount = departmentAccountCount,
                    ProjectAccountCount = projectAccountCount,

                    // اطلاعات سند خودکار
                    IsAutoIssued = document.IsAutoIssued ? "دارد" : "ندارد",
                    SourceId = document.SourceId.HasValue ? "دارد" : "ندارد",
                    SourceIdValue = document.SourceId.HasValue ? document.SourceId.Value.ToString() : "نامشخص",

                    // تاریخ‌های چاپ
                    PrintDateTime = DateTime.Now.ToString("dd MMMM yyyy, HH:mm:ss"),
                    CurrentPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                    UserFullName = AppSettingsHolder.UserFullName,
                    CurrencyName = AppSettingsHolder.GetCurrencyName(),
                    CurrentPersianTime = DateTimeHelper.GetCurrentPersianDate(),
                };

                // Details are cast to a plain object list so the result carries untyped rows; the
                // second argument is passed as null.
                return await BuildReportResultAsync(
                    document.CompanyId,
                    null,
                    header,
                    details.Cast<object>().ToList());
            }
            catch (Exception ex)
            {
                // Every exception from the queries, the derived values or BuildReportResultAsync
                // is logged here and replaced by the same empty result used for a missing
                // document.
                AppLogger.LogError(ex);
                return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };
            }
        }
    }
}
