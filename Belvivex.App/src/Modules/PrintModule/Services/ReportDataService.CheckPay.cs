/*
 * Builds the data for printing one paid check. It reads the check with its person, check book,
 * bank account, audit and custom fields in one projected query, then reads the check's status
 * history rows ordered by date. It turns these into one flat header object of display-ready values
 * (Persian dates, amounts in words, formatted phone numbers, "-" or empty placeholders for nulls)
 * and a list of detail rows. Both go to the shared BuildReportResultAsync. A missing record and
 * any exception both end in the same empty ReportResult.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Modules.PrintModule.Services;

public partial class ReportDataService : IReportDataService
{
    /// <summary>
    /// Returns the header and details for one check pay id, or an empty result with null Header and
    /// CompanyInfo if nothing is found or anything throws.
    /// </summary>
    public async Task<ReportResult> GetCheckPayReportDataAsync(long checkPayId)
    {
        try
        {
            // The context is owned by this call and disposed when the method returns, after both
            // queries and the final await have finished.
            using var context = _dbContextFactory.CreateDbContext();

            // The null-forgiving operators in this projection only quiet the compiler. EF Core
            // turns the navigation chains into joins in a single query. The helper calls at the
            // end of the Select run on the client while each row is materialized, so the report
            // metadata is taken at query time.
            var checkPay = await context.CheckPays
                .AsNoTracking()
                .Where(x => x.Id == checkPayId)
                .Select(x => new
                {
                    x.Id,
                    x.DocNo,
                    x.DocDate,
                    x.DueDate,
                    x.Amount,
                    x.SayyadiId,
                    x.DocReason,
                    x.Description,
                    x.CompanyId,
                    x.BranchId,

                    // Company Info
                    CompanyName = x.Company!.Name,

                    // Branch Info
                    BranchName = x.Branch!.Name,

                    // Fiscal Year
                    FiscalYearTitle = x.FiscalYear!.Name,

                    // Float Account (Person)
                    PersonFloatAccountId = x.FloatAccountId,
                    PersonCode = x.FloatAccount!.Code,
                    PersonName = x.FloatAccount!.Name,
                    PersonNationalCode = x.FloatAccount!.Person!.NationalCode,
                    PersonLegalId = x.FloatAccount!.Person!.NationalCode,
                    PersonMobileNumber = x.FloatAccount!.Person!.MobileNumber,
                    PersonPhoneNumber = x.FloatAccount!.Person!.PhoneNumber,
                    PersonAddress = x.FloatAccount!.Person!.Address,
                    ProvinceName = x.FloatAccount!.Person!.Province!.Name,
                    CountyName = x.FloatAccount!.Person!.County!.Name,
                    CityName = x.FloatAccount!.Person!.City!.Name,

                    // Check Page
                    CheckPageId = x.CheckPageId,
                    CheckSerialNumber = x.CheckPage!.PageSerialNo,
                    CheckBookId = x.CheckPage!.CheckBookId,
                    CheckBookName = x.CheckPage!.CheckBook!.Name,
                    CheckBookDescription = x.CheckPage!.CheckBook!.Description,

                    // Bank Account
                    BankAccountId = x.CheckPage!.CheckBook!.BankAccountId,
                    BankName = x.CheckPage!.CheckBook!.BankAccount!.Name,
                    BankAccountNumber = x.CheckPage!.CheckBook!.BankAccount!.AccountNumber,
                    BankBranchName = x.CheckPage!.CheckBook!.BankAccount!.BranchName,
                    BankBranchCode = x.CheckPage!.CheckBook!.BankAccount!.BranchCode,
                    BankShebaNumber = x.CheckPage!.CheckBook!.BankAccount!.ShebaNumber,

                    // Check Pay Status
                    CheckPayStatusTypeId = x.CheckPayStatusTypeId,

                    // Audit Info
                    InsertedByUser = x.InsertedByNavigation!.Name,
                    InsertedDateTime = x.InsertServerDateTime,
                    UpdatedByUser = x.UpdatedByNavigation!.Name,
                    UpdatedDateTime = x.UpdateServerDateTime,

                    // Custom Fields
                    CustomField1 = x.CustomField1,
                    CustomField2 = x.CustomField2,
                    CustomField3 = x.CustomField3,

                    // Report Metadata
                    Currency = AppSettingsHolder.GetCurrencyName(),
                    CurrentPersianDate = DateTimeHelper.GetCurrentPersianDate(),
                    ReportGeneratedDate = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                    ReportGeneratedPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                    ReportType = "CheckPay"

                })
                .FirstOrDefaultAsync();

            // No matching id gives the same empty shape as the failure path, so callers cannot
            // tell "not found" from "error" by the result alone.
            if (checkPay == null)
                return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };

            // محاسبات
            var checkPayStatusAppEnum = (AppEnums.CheckPayStatusEnum)checkPay.CheckPayStatusTypeId;
            // Casting the raw id to the enum does not check it, so an id with no enum member still
            // reaches both this call and the switch below.
            var checkPayStatus = AppEnumHelper.GetName(checkPayStatusAppEnum);

            // Only Passed and Returned get their own Persian labels. Every other status, including
            // undefined ids, falls to the last arm's label.
            var checkPayStatusDisplayName = checkPayStatusAppEnum switch
            {
                AppEnums.CheckPayStatusEnum.Passed => "پاس شده",
                AppEnums.CheckPayStatusEnum.Returned => "برگشت شده",
                _ => "نامشخص"
            };

            // The history is sorted by DocDate ascending, so the first row is the earliest status
            // change and the last is the latest. Rows sharing a DocDate have no fixed order
            // between them.
            var statusHistory = await context.CheckPayDetails
                .AsNoTracking()
                .Where(x => x.CheckPayId == checkPayId)
                .OrderBy(x => x.DocDate)
                .Select(x => new
                {
                    x.Id,
                    x.DocDate,
                    x.CheckPayStatusTypeId,
                    FloatAccountCode = x.FloatAccount!.Code,
                    FloatAccountName = x.FloatAccount!.Name,
                    x.Description
                })
                .ToListAsync();

            // The anonymous rows are boxed to object so they can travel in a plain list. This is
            // why the lines below read fields through dynamic.
            var details = statusHistory.Cast<object>().ToList();

            // محاسبات مالی
            var totalAmount = checkPay.Amount;
            // This is the same conversion the header performs again for AmountInWords, so
            // TotalAmountInWords and AmountInWords always match.
            var totalAmountInWords = PersianNumberToWords.Convert(checkPay.Amount);
            // DetailsCount is the number of history rows, zero when the check has none.
            var detailsCount = details.Count;
            // FirstStatus and LastStatus are dynamic, so their type differs by case. With three
            // history rows, FirstStatus is row 0's status id and LastStatus is row 2's. With no
            // rows both become the string "-". The raw ids are kept, unlike the header's named
            // status.
            var firstStatus = details.Count > 0 ? ((dynamic)details[0]).CheckPayStatusTypeId : "-";
            // A single history row makes LastStatus the same value as FirstStatus.
            var lastStatus = details.Count > 0 ? ((dynamic)details[details.Count - 1]).CheckPayStatusTypeId : "-";

            // ایجاد Anonymous Type با Financial Data یکپارچه
            var header = new
            {
                checkPay.Id, DocNo = checkPay.DocNo ?? "-", checkPay.DocDate,
                PersianDocDate = DateTimeHelper.ToPersianDate(checkPay.DocDate),
                checkPay.DueDate,
                PersianDueDate = DateTimeHelper.ToPersianDate(checkPay.DueDate),
                DueDateInWords = DateTimeHelper.ToPersianWords(DateTimeHelper.ToPersianDate(checkPay.DueDate), false),
                checkPay.CompanyName, checkPay.BranchName, checkPay.FiscalYearTitle,
                checkPay.PersonCode, checkPay.PersonName, checkPay.PersonNationalCode, checkPay.PersonLegalId,
                PersonMobileNumber = MobileNumberFormatter.Format(checkPay.PersonMobileNumber),
                PersonPhoneNumber = MobileNumberFormatter.Format(checkPay.PersonPhoneNumber),
                checkPay.PersonAddress,
                checkPay.ProvinceName, checkPay.CountyName, checkPay.CityName,
                checkPay.Amount, AmountInWords = PersianNumberToWords.Convert(checkPay.Amount),
                checkPay.SayyadiId,
                checkPay.CheckSerialNumber, checkPay.CheckBookName, checkPay.CheckBookDescription,
                checkPay.BankName, checkPay.BankAccountNumber, checkPay.BankBranchName, checkPay.BankBranchCode, checkPay.BankShebaNumber,
                CheckPayStatusTypeId = checkPayStatus,
                CheckPayStatusDisplayName = checkPayStatusDisplayName,

                // Description
                DocReason = checkPay.DocReason ?? string.Empty,
                Description = checkPay.Description ?? string.Empty,

                // Audit Info
                InsertedByUser = checkPay.InsertedByUser ?? "-",
                InsertedDateTime = checkPay.InsertedDateTime.HasValue
                    ? DateTimeHelper.ToPersianDate(checkPay.InsertedDateTime.Value) + " " + checkPay.InsertedDateTime.Value.ToString("HH:mm:ss")
                    : "-",
                UpdatedByUser = checkPay.UpdatedByUser ?? "-",
                UpdatedDateTime = checkPay.UpdatedDateTime.HasValue
                    ? DateTimeHelper.ToPersianDate(checkPay.UpdatedDateTime.Value) + " " + checkPay.UpdatedDateTime.Value.ToString("HH:mm:ss")
                    : "-",

                // Custom Fields
                CustomField1 = checkPay.CustomField1 ?? string.Empty,
                CustomField2 = checkPay.CustomField2 ?? string.Empty,
                CustomField3 = checkPay.CustomField3 ?? string.Empty,

                // Financial metadata (merged from financialData)
                TotalAmount = totalAmount,
                TotalAmountInWords = totalAmountInWords,
                DetailsCount = detailsCount,
                FirstStatus = firstStatus,
                LastStatus = lastStatus,

                // Report metadata
                checkPay.Currency,
                checkPay.CurrentPersianDate,
                checkPay.ReportGeneratedDate,
                checkPay.ReportGeneratedPersianDate,
                checkPay.ReportType
            };

            // The company id lets the shared builder attach company info. No second id is passed
            // for this report.
            return await BuildReportResultAsync(checkPay.CompanyId, null, header, details);
        }
        catch (Exception ex)
        {
            // Any failure in the queries, the helpers or the builder is logged here and not
            // rethrown.
            AppLogger.LogError(ex);
            // This empty result matches the not-found result, so the print flow gets a value
            // instead of an exception.
            return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };
        }
    }
}
