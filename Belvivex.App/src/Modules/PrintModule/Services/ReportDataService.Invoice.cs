/*
 * Gathers the data for printing one invoice. One projection query reads the invoice header with
 * its person, province, county, warehouse and totals, and a second query reads its line items.
 * Both go to BuildReportResultAsync together with the invoice's company id. In memory, header
 * values are reshaped for print: Persian dates, the invoice type name, the payable amount in words
 * and the currency name. A missing invoice and any exception both produce the same empty result,
 * with a null header, null company info and no details. Only the exception is logged.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services;

public partial class ReportDataService : IReportDataService
{
    private async Task<ReportResult> GetInvoiceReportDataAsync(long targetId)
    {
        try
        {
            // The context comes from the factory for this call only and is disposed when the
            // method exits. Because the final call is awaited inside this scope, the context stays
            // open until both queries and BuildReportResultAsync finish.
            using var context = _dbContextFactory.CreateDbContext();

            // Projecting into an anonymous type makes the query read only the listed columns, with
            // the navigation paths turned into joins. AsNoTracking fits because nothing is saved.
            // If no invoice has targetId, FirstOrDefaultAsync returns null.
            var header = await context.Invoices
                .AsNoTracking()
                .Where(x => x.Id == targetId)
                .Select(x => new
                {
                    x.CompanyId,
                    x.BranchId,
                    x.DocDate,
                    x.DocNo,
                    x.InvoiceTypeId,
                    x.Description,
                    PersonCode = x.PersonFloatAccount.Person.Code,
                    PersonName = x.PersonFloatAccount.Person.Name,
                    x.PersonFloatAccount.Person.NationalCode,
                    x.PersonFloatAccount.Person.EconomicCode,
                    PersonAccountName = x.PersonFloatAccount.Name,
                    x.PersonFloatAccount.Person.MobileNumber,
                    x.PersonFloatAccount.Person.PhoneNumber,
                    ProvinceName = x.PersonFloatAccount.Person.Province.Name,
                    CountyName = x.PersonFloatAccount.Person.County.Name,
                    x.PersonFloatAccount.Person.PostalCode,
                    x.PersonFloatAccount.Person.Address,
                    Warehouse = x.Warehouse.Name,
                    x.Amount,
                    x.DiscountAmount,
                    x.AfterDiscountAmount,
                    x.TaxAmount,
                    x.PayableAmount,
                    x.CustomField1,
                    x.CustomField2,
                    x.CustomField3
                })
                .FirstOrDefaultAsync();

            if (header == null)
            {
                return new ReportResult
                {
                    Header = null,
                    Details = [],
                    CompanyInfo = null
                };
            }

            // This second shape is built in memory because the helper calls run on the fetched
            // values, not inside the query. The amount in words is taken from PayableAmount, not
            // from Amount. PersianToday is the date at the moment of the call, not the document
            // date. Each formatted phone number gets one newline before it and one after it.
            var info = new
            {
                header.CompanyId,
                header.BranchId,
                header.DocDate,
                PersianDocDate = DateTimeHelper.ToPersianDate(header.DocDate),
                header.DocNo,
                InvoiceType = AppEnumHelper.GetName<AppEnums.InvoiceType>(header.InvoiceTypeId),
                header.Description,
                header.PersonCode,
                header.PersonName,
                header.NationalCode,
                header.EconomicCode,
                header.PersonAccountName,
                MobileNumber = $"{Environment.NewLine}{MobileNumberFormatter.Format(header.MobileNumber)}{Environment.NewLine}",
                PhoneNumber = $"{Environment.NewLine}{MobileNumberFormatter.Format(header.PhoneNumber)}{Environment.NewLine}",
                ProvinceName = header.ProvinceName,
                CountyName = header.CountyName,
                PostalCode = header.PostalCode,
                Address = header.Address,
                header.Warehouse,
                header.Amount,
                header.DiscountAmount,
                header.AfterDiscountAmount,
                header.TaxAmount,
                header.PayableAmount,
                AmountInWords = PersianNumberToWords.Convert(header.PayableAmount),
                AmountCurrency = AppSettingsHolder.GetCurrencyName(),
                PersianToday = DateTimeHelper.GetCurrentPersianDate(),
                header.CustomField1,
                header.CustomField2,
                header.CustomField3
            };

            // Items are matched through their Invoice navigation on the same targetId. There is no
            // OrderBy, so the row order is whatever the database returns. Cast<object> turns the
            // anonymous rows into a plain object list.
            var details = await context.InvoiceDetails
                .AsNoTracking()
                .Where(x => x.Invoice.Id == targetId)
                .Select(x => new
                {
                    x.Id,
                    ProductName = x.Product.Name,
                    ProductBarcode = x.Product.Barcode,
                    x.Quantity,
                    Unit = x.Unit.Name,
                    x.UnitPrice,
                    x.Amount,
                    x.DiscountAmount,
                    x.DiscountPercent,
                    x.AfterDiscountAmount,
                    x.TaxAmount,
                    x.TaxPercent,
                    x.TotalAmount,
                    x.Description
                })
                .Cast<object>()
                .ToListAsync();

            // The company id comes from the invoice itself, so the company info matches the
            // invoice's own company.
            return await BuildReportResultAsync(header.CompanyId, null, info, details);
        }
        catch (Exception exception)
        {
            AppLogger.LogError(exception);

            return new ReportResult
            {
                Header = null,
                Details = [],
                CompanyInfo = null
            };
        }
    }
}
