/*
 * Builds the printable data for one received cheque. It reads the cheque with its company, person,
 * target bank account and user names in one no-tracking query, then reads the cheque's detail rows
 * ordered by date. GetChequeData turns those rows into an anonymous header object of display-ready
 * text, such as Persian dates, the amount in words and dashes for missing values, plus a list of
 * boxed detail objects. Both go to BuildReportResultAsync with the cheque's company id. A missing
 * cheque and any exception both yield the same empty result, with null header and company info and
 * no details.
 */
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Modules.PrintModule.Services
{
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// Returns the report for the cheque whose Id equals id; the lookup uses
        /// FirstOrDefaultAsync, so an id that matches nothing leads to the empty result rather than
        /// an exception.
        /// </summary>
        public async Task<ReportResult> GetChequeData(long id)
        {
            try
            {
                // The context is created per call and disposed when the method returns; both
                // queries below share it and are awaited one after the other, never run at once on
                // it.
                using var context = _dbContextFactory.CreateDbContext();
                // Navigation members such as FloatAccount.Person.City are read inside the
                // projection, so EF Core turns them into joins within this single query instead of
                // loading whole entities. Currency, the current Persian date and the
                // generated-date strings don't come from the database; they are computed in the
                // app for the returned row. CheckTypeId appears twice, the second time as
                // CheckTypeId2, which the switch below reads.
                var chequeData = await context.CheckRecs.AsNoTracking().Where(p => p.Id == id).Select(p => new
                {
                    p.Id,
                    p.DocNo,
                    p.DocDate,
                    p.DueDate,
                    p.Amount,
                    p.SayyadiId,
                    p.SerialNumber,
                    p.DocReason,
                    p.Description,
                    p.BankName,
                    p.BranchInfo,
                    p.BankAccountNumber,
                    p.CheckTypeId,
                    p.CompanyId,
                    p.BranchId,
                    CompanyName = p.Company.Name,
                    BranchName = p.Branch.Name,
                    FiscalYearTitle = p.FiscalYear.Name,
                    PersonFloatAccountId = p.FloatAccountId,
                    PersonCode = p.FloatAccount.Code,
                    PersonName = p.FloatAccount.Name,
                    PersonNationalCode = p.FloatAccount.Person.NationalCode,
                    PersonMobileNumber = p.FloatAccount.Person.MobileNumber,
                    PersonPhoneNumber = p.FloatAccount.Person.PhoneNumber,
                    PersonAddress = p.FloatAccount.Person.Address,
                    ProvinceName = p.FloatAccount.Person.Province.Name,
                    CountyName = p.FloatAccount.Person.County.Name,
                    CityName = p.FloatAccount.Person.City.Name,
                    TargetBankName = p.TargetBankAccount.Name,
                    TargetBankCode = p.TargetBankAccount.Code,
                    TargetBankBranch = p.TargetBankAccount.BranchName,
                    TargetBankAccountNumber = p.TargetBankAccount.AccountNumber,
                    TargetBankShebaNumber = p.TargetBankAccount.ShebaNumber,
                    TargetBankOwnerName = p.TargetBankAccount.AccountOwnerName,
                    TargetBankOwnerNationalId = p.TargetBankAccount.AccountOwnerNationalId,
                    TargetBankOwnerPhone = p.TargetBankAccount.AccountOwnerPhone,
                    TargetBankOwnerAddress = p.TargetBankAccount.AccountOwnerAddress,
                    TargetBankBranchCode = p.TargetBankAccount.BranchCode,
                    TargetBankIsActive = p.TargetBankAccount.IsActive,
                    TargetBankHasPos = p.TargetBankAccount.HasPos,
                    CheckRecStatusId = p.CheckRecStatusTypeId,
                    CheckTypeId2 = p.CheckTypeId,
                    InsertedByUser = p.InsertedByNavigation.Name,
                    InsertedDateTime = p.InsertServerDateTime,
                    UpdatedByUser = p.UpdatedByNavigation.Name,
                    UpdatedDateTime = p.UpdateServerDateTime,
                    p.CustomField1,
                    p.CustomField2,
                    p.CustomField3,
                    Currency = AppSettingsHolder.GetCurrencyName(),
                    CurrentPersianDate = DateTimeHelper.GetCurrentPersianDate(),
                    ReportGeneratedDate = DateTime.Now.ToString(AppReportRoutes.FormatPatern),
                    ReportGeneratedPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                    ReportType = AppPrintConstants.ChequeHeader
                }).FirstOrDefaultAsync();

                // Without this check the later reads of chequeData members would throw; returning
                // here also skips the detail query.
                if (chequeData == null)
                    return new ReportResult()
                    {
                        Header = null,
                        Details = [],
                        CompanyInfo = null
                    };
                // Detail rows are sorted by DocDate ascending, so the first and last items below
                // are the earliest and latest by date. DocDatePersian is formatted for each row in
                // the same projection.
                var detailsData = await context.CheckRecDetails
                    .AsNoTracking()
                    .Where(d => d.CheckRecId == id)
                    .OrderBy(p => p.DocDate)
                    .Select(d => new
                    {
                        d.Id,
                        d.DocDate,
                        DocDatePersian = DateTimeHelper.ToPersianDate(d.DocDate),
                        CheckRecStatusId = d.CheckRecStatusTypeId,
                        FloatAccountCode = d.FloatAccount.Code,
                        FloatAccountName = d.FloatAccount.Name,
                        d.Description,
                    })
                    .ToListAsync();
                // Each anonymous detail is boxed to object so the list can be passed on as a list
                // of objects; reading fields back from an item then needs dynamic, as done below.
                var details = detailsData.Select(d => (object)d).ToList();
                // Maps the stored status id to CheckRecStatusEnum; when FromId yields no value,
                // for example for an id with no matching member, the header's CheckRecStatus shows
                // a dash instead of a name.
                var firsstStatusEnum = AppEnumHelper.FromId<CheckRecStatusEnum>(chequeData.CheckRecStatusId);
                var firstStatus = firsstStatusEnum.HasValue ? AppEnumHelper.GetName(firsstStatusEnum.Value) : AppConstants.Dash;
                string lastStatus;
                // The result goes into CheckTypeName and is chosen by CheckTypeId2, the same value
                // as CheckTypeId: the name of the cheque's type. Any type other than these three
                // prints UnknownType.
                switch (chequeData.CheckTypeId2)
                {
                    case (long)CheckType.Normal:
                        lastStatus = AppEnumHelper.GetName(CheckType.Normal);
                        break;
                    case (long)CheckType.Guarantee:
                        lastStatus = AppEnumHelper.GetName(CheckType.Guarantee);
                        break;
                    case (long)CheckType.BankGuarantee:
                        lastStatus = AppEnumHelper.GetName(CheckType.BankGuarantee);
                        break;
                    default:
                        lastStatus = AppConstants.UnknownType;
                        break;
                }

                // TotalAmount and TotalAmountInWords repeat the cheque's own Amount and
                // AmountInWords, both converted from the same value, so the two pairs always
                // match.
                var totalAmount = chequeData.Amount;
                var totalAmountInWords = PersianNumberToWords.Convert(chequeData.Amount);
                // DetailsCount comes from the materialized list, so it counts only the detail rows
                // whose CheckRecId equals id.
                var detailsCount = details.Count;
                // FirstStatus and LastStatus hold DocDate values, not status names: with details
                // dated d1, d2, d3, FirstStatus is d1 and LastStatus is d3; with one detail both
                // are its date; with none both are a dash. The dynamic cast lets the member be
                // read from the boxed anonymous object, and it makes the whole conditional
                // dynamic, so a date and a dash string can share one variable.
                var firstStatusInDetails = detailsCount > 0 ? ((dynamic)details[0]).DocDate : AppConstants.Dash;
                var lastStatusInDetails = detailsCount > 0 ? ((dynamic)details[^1]).DocDate : AppConstants.Dash;
                var calculatedTotals = new
                {
                    TotalAmount = totalAmount,
                    TotalAmountInWords = totalAmountInWords,
                    DetailsCount = detailsCount,
                    FirstStatus = firstStatusInDetails,
                    LastStatus = lastStatusInDetails
                };
                // Null optional strings become a dash for names, codes, bank fields and users, and
                // an empty string for the reason, description and custom fields, so no header text
                // is null. Mobile and phone numbers both go through MobileNumberFormatter and get
                // CenterDotHashChar on each side. Insert and update times print as the Persian
                // date, then AtSymbol, then the time in RoutesFormatDate, or a dash when the value
                // is absent.
                var header = new
                {
                    chequeData.Id,
                    DocNo = chequeData.DocNo ?? AppConstants.Dash,
                    chequeData.DocDate,
                    DocDatePersian = DateTimeHelper.ToPersianDate(chequeData.DocDate),
                    chequeData.DueDate,
                    DueDatePersian = DateTimeHelper.ToPersianDate(chequeData.DueDate),
                    chequeData.CompanyName,
                    chequeData.BranchName,
                    chequeData.FiscalYearTitle,
                    chequeData.PersonCode,
                    chequeData.PersonName,
                    chequeData.PersonNationalCode,
                    PersonMobileNumber = HashConstants.CenterDotHashChar + MobileNumberFormatter.Format(chequeData.PersonMobileNumber) + HashConstants.CenterDotHashChar,
                    PersonPhoneNumber = HashConstants.CenterDotHashChar + MobileNumberFormatter.Format(chequeData.PersonPhoneNumber) + HashConstants.CenterDotHashChar,
                    chequeData.PersonAddress,
                    chequeData.ProvinceName,
                    chequeData.CountyName,
                    chequeData.CityName,
                    chequeData.Amount,
                    AmountInWords = PersianNumberToWords.Convert(chequeData.Amount),
                    chequeData.SayyadiId,
                    chequeData.SerialNumber,
                    chequeData.BankName,
                    chequeData.BranchInfo,
                    chequeData.BankAccountNumber,
                    CheckTypeName = lastStatus,
                    TargetBankName = chequeData.TargetBankName ?? AppConstants.Dash,
                    TargetBankCode = chequeData.TargetBankCode ?? AppConstants.Dash,
                    TargetBankBranch = chequeData.TargetBankBranch ?? AppConstants.Dash,
                    TargetBankAccountNumber = chequeData.TargetBankAccountNumber ?? AppConstants.Dash,
                    TargetBankShebaNumber = chequeData.TargetBankShebaNumber ?? AppConstants.Dash,
                    TargetBankOwnerName = chequeData.TargetBankOwnerName ?? AppConstants.Dash,
                    TargetBankOwnerNationalId = chequeData.TargetBankOwnerNationalId ?? AppConstants.Dash,
                    TargetBankOwnerPhone = chequeData.TargetBankOwnerPhone ?? AppConstants.Dash,
                    TargetBankOwnerAddress = chequeData.TargetBankOwnerAddress ?? AppConstants.Dash,
                    TargetBankBranchCode = chequeData.TargetBankBranchCode ?? AppConstants.Dash,
                    TargetBankIsActive = chequeData.TargetBankIsActive,
                    TargetBankHasPos = chequeData.TargetBankHasPos,
                    CheckRecStatus = firstStatus,
                    DocReason = chequeData.DocReason ?? string.Empty,
                    Description = chequeData.Description ?? string.Empty,
                    CustomField1 = chequeData.CustomField1 ?? string.Empty,
                    CustomField2 = chequeData.CustomField2 ?? string.Empty,
                    CustomField3 = chequeData.CustomField3 ?? string.Empty,
                    InsertedByUser = chequeData.InsertedByUser ?? AppConstants.Dash,
                    InsertedDateTime = chequeData.InsertedDateTime.HasValue ?
                        DateTimeHelper.ToPersianDate(chequeData.InsertedDateTime.Value) + HashConstants.AtSymbol + chequeData.InsertedDateTime.Value.ToString(AppReportRoutes.RoutesFormatDate) : AppConstants.Dash,
                    UpdatedByUser = chequeData.UpdatedByUser ?? AppConstants.Dash,
                    UpdatedDateTime = chequeData.UpdatedDateTime.HasValue ?
                        DateTimeHelper.ToPersianDate(chequeData.UpdatedDateTime.Value) + HashConstants.AtSymbol + chequeData.UpdatedDateTime.Value.ToString(AppReportRoutes.RoutesFormatDate) : AppConstants.Dash,
                    calculatedTotals.TotalAmount,
                    calculatedTotals.TotalAmountInWords,
                    calculatedTotals.DetailsCount,
                    calculatedTotals.FirstStatus,
                    calculatedTotals.LastStatus,
                    chequeData.Currency,
                    chequeData.CurrentPersianDate,
                    chequeData.ReportGeneratedDate,
                    chequeData.ReportGeneratedPersianDate,
                    chequeData.ReportType
                };

                // The company id comes from the cheque row, not from the caller; the second
                // argument is passed as null, and header and details go in exactly as built here.
                var reportResult = await BuildReportResultAsync(chequeData.CompanyId, null, header, details);
                return reportResult;
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, and the returned object has the same shape
                // as the not-found result above, so a caller reading it can't tell a failed query
                // from a missing cheque.
                AppLogger.LogError(ex);
                return new ReportResult()
                {
                    Header = null,
                    Details = [],
                    CompanyInfo = null
                };
            }
        }
    }
}
