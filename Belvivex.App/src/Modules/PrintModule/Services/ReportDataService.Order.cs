/*
 * Builds the data for a printed order report. It loads one order with its warehouse, person and
 * location names flattened into a single projection, then loads that order's detail rows and adds
 * up their quantities. From these it assembles a formatted header. The header, the rows and the
 * order's company id go to BuildReportResultAsync, which produces the returned ReportResult. A
 * missing order and any thrown exception both end in an empty result instead of an error reaching
 * the caller.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities;

namespace Belvivex.App.Modules.PrintModule.Services
{
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// Returns the report for the order whose id is orderId, or an empty ReportResult with null
        /// Header and CompanyInfo when no order has that id or loading fails.
        /// </summary>
        public async Task<ReportResult> GetOrderDataAsync(long orderId)
        {
            try
            {
                // The context comes from the factory for this call only and is disposed when the
                // method returns, so both queries and BuildReportResultAsync run while it is still
                // open.
                using var context = _dbContextFactory.CreateDbContext();

                // دریافت اطلاعات سفارش
                var order = await context.Orders
                    .AsNoTracking()
                    .Where(o => o.Id == orderId)
                    .Select(o => new
                    {
                        o.Id,
                        o.DocDate,
                        o.DocNo,
                        o.Description,
                        o.Amount,
                        o.DiscountAmount,
                        o.AfterDiscountAmount,
                        o.TaxAmount,
                        o.TotalAmount,
                        o.CompanyId,
                        WarehouseName = o.Warehouse.Name,
                        PersonCode = o.PersonFloatAccount.Person.Code,
                        PersonName = o.PersonFloatAccount.Person.Name,
                        PersonFloatAccountCode = o.PersonFloatAccount.Code,
                        PersonFloatAccountName = o.PersonFloatAccount.Name,
                        NationalCode = o.PersonFloatAccount.Person.NationalCode,
                        EconomicCode = o.PersonFloatAccount.Person.EconomicCode,
                        MobileNumber = o.PersonFloatAccount.Person.MobileNumber,
                        PhoneNumber = o.PersonFloatAccount.Person.PhoneNumber,
                        ProvinceName = o.PersonFloatAccount.Person.Province.Name,
                        CountyName = o.PersonFloatAccount.Person.County.Name,
                        CityName = o.PersonFloatAccount.Person.City.Name,
                        PostalCode = o.PersonFloatAccount.Person.PostalCode,
                        Address = o.PersonFloatAccount.Person.Address
                    })
                    .FirstOrDefaultAsync();

                // FirstOrDefaultAsync yields null when no order has this id. The result returned
                // here has the same shape as the one from the catch block, so a caller cannot tell
                // a missing order from a failure.
                if (order == null)
                {
                    return new ReportResult
                    {
                        Header = null,
                        Details = new List<object>(),
                        CompanyInfo = null
                    };
                }

                // دریافت جزئیات سفارش
                var orderDetails = await context.OrderDetails
                    .Where(od => od.OrderId == orderId)
                    .Select(od => new
                    {
                        od.Id,
                        ProductName = od.Product.Name,
                        ProductBarcode = od.Product.Barcode,
                        od.Quantity,
                        MainUnitQuantity = od.CalculatedQuantity,
                        MeasureUnit = od.Unit.Name,
                        MainUnitName = od.Product.Unit.Name,
                        od.UnitPrice,
                        od.Amount,
                        od.DiscountAmount,
                        od.DiscountPercent,
                        od.AfterDiscountAmount,
                        od.TaxAmount,
                        od.TaxPercent,
                        od.TotalAmount,
                        od.Description,
                        OrderDate = order.DocDate,
                        OrderDatePersian = DateTimeHelper.ToPersianDate(order.DocDate)
                    })
                    .ToListAsync();

                // Both totals are plain sums over the loaded rows, and both are zero when the
                // order has no details. TotalQuantity adds each line's Quantity in that line's own
                // unit, so rows of 2 and 3 give 5. TotalMainUnitQuantity adds the
                // CalculatedQuantity values.
                var totalQuantity = orderDetails.Sum(d => d.Quantity);
                var totalMainUnitQuantity = orderDetails.Sum(d => d.MainUnitQuantity);

                // Null names, codes and address parts are replaced with empty strings so the
                // report never shows them as null. NationalCode, EconomicCode and Description pass
                // through unchanged. MainUnitName is taken from the first detail row only and is
                // empty when there are none.
                var header = new
                {
                    DocDatePersian = DateTimeHelper.ToPersianDate(order.DocDate),
                    order.DocDate,
                    order.DocNo,
                    order.Description,
                    PersonCode = order.PersonCode ?? string.Empty,
                    PersonName = order.PersonName ?? string.Empty,
                    PersonFloatAccountCode = order.PersonFloatAccountCode ?? string.Empty,
                    PersonFloatAccountName = order.PersonFloatAccountName ?? string.Empty,
                    order.NationalCode,
                    order.EconomicCode,
                    MobileNumber = $"‪{MobileNumberFormatter.Format(order.MobileNumber ?? string.Empty)}‬",
                    PhoneNumber = $"‪{MobileNumberFormatter.Format(order.PhoneNumber ?? string.Empty)}‬",
                    ProvinceName = order.ProvinceName ?? string.Empty,
                    CountyName = order.CountyName ?? string.Empty,
                    CityName = order.CityName ?? string.Empty,
                    PostalCode = order.PostalCode ?? string.Empty,
                    Address = order.Address ?? string.Empty,
                    WarehouseName = order.WarehouseName ?? string.Empty,
                    order.Amount,
                    order.DiscountAmount,
                    order.AfterDiscountAmount,
                    order.TaxAmount,
                    order.TotalAmount,
                    TotalAmountInWords = PersianNumberToWords.Convert(order.TotalAmount),
                    PrintDateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                    CurrentDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                    TotalQuantity = totalQuantity,
                    TotalMainUnitQuantity = totalMainUnitQuantity,
                    DetailsCount = orderDetails.Count,
                    CurrencyName = AppSettingsHolder.GetCurrencyName(),
                    TodayPersianDate = DateTimeHelper.GetCurrentPersianDate(),
                    MainUnitName = orderDetails.FirstOrDefault()?.MainUnitName ?? string.Empty,
                };

                // Null is passed as the second argument. ToList<object> turns the anonymous detail
                // rows into a list of objects, which is the type the builder takes.
                var reportResult = await BuildReportResultAsync(order.CompanyId, null, header, orderDetails.ToList<object>());
                return reportResult;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed here, so GetOrderDataAsync itself never
                // throws to its caller.
                AppLogger.LogError(ex);
                return new ReportResult
                {
                    Header = null,
                    Details = new List<object>(),
                    CompanyInfo = null
                };
            }
        }
    }
}
