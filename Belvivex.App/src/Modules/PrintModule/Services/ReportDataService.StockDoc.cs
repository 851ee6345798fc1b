/*
 * Builds the print data for one stock document: a header object and a list of detail rows, wrapped
 * in a ReportResult. The method reads the document and its related warehouse, person and invoice
 * fields in one projected query, then reads its detail lines in a second query on the same
 * context. Enum ids are turned into display names and codes, and totals are computed in memory
 * from the detail lines. The finished header and rows go to BuildReportResultAsync. A missing
 * document or any exception yields an empty ReportResult instead of a throw.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{

    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// Returns a ReportResult with Header null, empty Details and CompanyInfo null when docId
        /// matches no document or when any step fails, so callers must check Header rather than
        /// catch exceptions.
        /// </summary>
        public async Task<ReportResult> GetStockDocReportDataWithDetailsAsync(long docId)
        {
            try
            {
                // Each call creates its own context and disposes it when the method exits, so both
                // queries below share one short-lived context.
                using var context = _dbContextFactory.CreateDbContext();
                // The projection fetches only the columns the report prints. The invoice branch
                // needs the (DateTime?) cast so both arms of the conditional share a nullable
                // type, giving a null number and date when the document has no invoice.
                var doc = await context.StockDocs.AsNoTracking().Where(x => x.Id == docId)
                    .Select(a => new
                    {
                        a.Id,
                        a.DocNo,
                        a.DocDate,
                        a.TotalCostPrice,
                        a.Description,
                        a.IsAutoIssued,
                        a.IsAccountingPosted,
                        a.CustomField1,
                        a.CustomField2,
                        a.CustomField3,
                        a.StockOpTypeId,
                        a.StockFlowTypeId,
                        a.RecordStatusTypeId,
                        WarehouseName = a.Warehouse.Name,
                        WarehouseCode = a.Warehouse.Code,
                        PersonName = a.PersonFloatAccount.Person.Name,
                        PersonCode = a.PersonFloatAccount.Person.Code,
                        PersonFloatAccountName = a.PersonFloatAccount.Name,
                        PersonFloatAccountCode = a.PersonFloatAccount.Code,
                        PersonNationalCode = a.PersonFloatAccount.Person.NationalCode,
                        PersonMobileNumber = a.PersonFloatAccount.Person.MobileNumber,
                        PersonPhoneNumber = a.PersonFloatAccount.Person.PhoneNumber,
                        PersonAddress = a.PersonFloatAccount.Person.Address,
                        ProvinceName = a.PersonFloatAccount.Person.Province.Name,
                        CountyName = a.PersonFloatAccount.Person.County.Name,
                        CityName = a.PersonFloatAccount.Person.City.Name,
                        RelatedInvoiceNo = (a.Invoice == null) ? null : a.Invoice.DocNo,
                        RelatedInvoiceDate = (a.Invoice == null) ? null : (DateTime?)a.Invoice.DocDate,
                        a.CompanyId
                    }).FirstOrDefaultAsync();
                // Returns the same empty shape as the catch block, so a missing document and a
                // failure look the same to the caller.
                if (doc == null) return new ReportResult { Header = null, Details = new List<dynamic>(), CompanyInfo = null };


                // Each enum id is resolved once here, and the results are reused in the header and
                // in every detail row.
                string StockOpTypeName = AppEnumHelper.GetName<StockOpType>(doc.StockOpTypeId);
                string StockOpTypeCode = AppEnumHelper.GetCode<StockOpType>(doc.StockOpTypeId);
                string StockFlowTypeName = AppEnumHelper.GetName<StockFlowType>(doc.StockFlowTypeId);
                string StockFlowTypeCode = AppEnumHelper.GetCode<StockFlowType>(doc.StockFlowTypeId);
                string RecordStatusTypeName = AppEnumHelper.GetName<RecordStatus>(doc.RecordStatusTypeId);
                // Rows come back ordered by SortIndex. Quantity is the absolute difference of
                // input and output, so it is never negative: input 0 and output 5 gives 5, while
                // input 3 and output 3 gives 0.
                var StockDocDetails = await context.StockDocDetails.AsNoTracking().Where(x => x.StockDocId == docId).OrderBy(x => x.SortIndex)
                    .Select(a => new
                    {
                        a.Id,
                        SortIndex = a.SortIndex,
                        ProductName = a.Product.Name,
                        ProductCode = a.Product.Code,
                        ProductBarcode = a.Product.Barcode,
                        Quantity = Math.Abs(a.InputQuantity - a.OutputQuantity),
                        UnitName = a.Unit.Name,
                        MainUnitName = a.MainUnit.Name,
                        UnitCostPrice = a.UnitCostPrice,
                        TotalCostPrice = a.TotalCostPrice,
                        MainUnitCostPrice = a.MainUnitCostPrice,
                        Description = a.Description,
                    }).ToListAsync();
                // The rows are reshaped in memory so each one repeats the document's flow type
                // name and code. Casting to dynamic lets the list fill ReportResult.Details, which
                // holds dynamic items.
                var Details = StockDocDetails.Select(x => new
                {
                    ID = x.Id,
                    SortIndex = x.SortIndex,
                    ProductName = x.ProductName,
                    ProductCode = x.ProductCode,
                    ProductBarcode = x.ProductBarcode,
                    Quantity = x.Quantity,
                    UnitName = x.UnitName,
                    MainUnitName = x.MainUnitName,
                    UnitCostPrice = x.UnitCostPrice,
                    TotalCostPrice = x.TotalCostPrice,
                    MainUnitCostPrice = x.MainUnitCostPrice,
                    Description = x.Description,
                    StockFlowTypeName = StockFlowTypeName,
                    StockFlowTypeCode = StockFlowTypeCode
                }).Cast<dynamic>().ToList();
                // Null prices count as 0 in these sums. Because Quantity is never negative,
                // ItemsWithZeroQuantity counts exactly the zero rows. For example, quantities 5, 0
                // and 2 give TotalQuantity 7, ItemsCount 3, ItemsWithQuantity 2 and
                // ItemsWithZeroQuantity 1.
                var DetailsStats = new
                {
                    TotalCost = StockDocDetails.Sum(x => x.TotalCostPrice ?? 0),
                    TotalQuantity = StockDocDetails.Sum(x => x.Quantity),
                    TotalMainUnitCost = StockDocDetails.Sum(x => x.MainUnitCostPrice ?? 0),
                    TotalUnitCost = StockDocDetails.Sum(x => x.UnitCostPrice ?? 0),
                    ItemsCount = StockDocDetails.Count,
                    ItemsWithQuantity = StockDocDetails.Count(x => x.Quantity > 0),
                    ItemsWithZeroQuantity = StockDocDetails.Count(x => x.Quantity <= 0)
                };
                // In the header, TotalCostPrice and its words form come from the document's stored
                // total, not from the detail sums. Missing invoice data is shown as EmptyStatus,
                // and the two flags become CheckMarker or ZeroMarker. Phone numbers are wrapped in
                // LtrMarker on both sides. The report time and date are read from the local clock
                // at the moment the header is built.
                var header = new
                {
                    ID = doc.Id,
                    DocNo = doc.DocNo,
                    DocDate = doc.DocDate,
                    DocDatePersian = DateTimeHelper.ToPersianDate(doc.DocDate),
                    StockOpTypeName = StockOpTypeName,
                    StockOpTypeCode = StockOpTypeCode,
                    StockFlowTypeName = StockFlowTypeName,
                    StockFlowTypeCode = StockFlowTypeCode,
                    WarehouseName = doc.WarehouseName,
                    WarehouseCode = doc.WarehouseCode,
                    PersonName = doc.PersonName,
                    PersonCode = doc.PersonCode,
                    PersonFloatAccountName = doc.PersonFloatAccountName,
                    PersonFloatAccountCode = doc.PersonFloatAccountCode,
                    PersonNationalCode = doc.PersonNationalCode,
                    PersonMobileNumber = $"{PersianMarkerHelper.LtrMarker}{MobileNumberFormatter.Format(doc.PersonMobileNumber)}{PersianMarkerHelper.LtrMarker}",
                    PersonPhoneNumber = $"{PersianMarkerHelper.LtrMarker}{MobileNumberFormatter.Format(doc.PersonPhoneNumber)}{PersianMarkerHelper.LtrMarker}",
                    PersonAddress = doc.PersonAddress,
                    ProvinceName = doc.ProvinceName,
                    CountyName = doc.CountyName,
                    CityName = doc.CityName,
                    RelatedInvoiceNo = !string.IsNullOrEmpty(doc.RelatedInvoiceNo) ? doc.RelatedInvoiceNo : PersianMarkerHelper.EmptyStatus,
                    RelatedInvoiceDate = doc.RelatedInvoiceDate.HasValue ? DateTimeHelper.ToPersianDate(doc.RelatedInvoiceDate.Value) : PersianMarkerHelper.EmptyStatus,
                    RecordStatusTypeName = RecordStatusTypeName,
                    IsAutoIssued = doc.IsAutoIssued ? PersianMarkerHelper.CheckMarker : PersianMarkerHelper.ZeroMarker,
                    IsAccountingPosted = doc.IsAccountingPosted ? PersianMarkerHelper.CheckMarker : PersianMarkerHelper.ZeroMarker,
                    Description = doc.Description ?? string.Empty,
                    CustomField1 = doc.CustomField1 ?? string.Empty,
                    CustomField2 = doc.CustomField2 ?? string.Empty,
                    CustomField3 = doc.CustomField3 ?? string.Empty,
                    TotalCostPrice = doc.TotalCostPrice ?? 0,
                    TotalCostPricePersianWords = PersianNumberToWords.Convert(doc.TotalCostPrice ?? 0),
                    TotalQuantity = DetailsStats.TotalQuantity,
                    ItemsCount = DetailsStats.ItemsCount,
                    ItemsWithQuantity = DetailsStats.ItemsWithQuantity,
                    ItemsWithZeroQuantity = DetailsStats.ItemsWithZeroQuantity,
                    CustomReportTime = DateTime.Now.ToString($"{PersianMarkerHelper.TimeFormat}"),
                    CustomReportDatePersian = DateTimeHelper.ToPersianDate(DateTime.Now),
                    InvoiceAmountLabel = "مبلغ ",
                    CurrencyName = AppSettingsHolder.GetCurrencyName(),
                    CurrentPersianDate = DateTimeHelper.GetCurrentPersianDate()
                };
                // Passes the document's CompanyId, a null second argument, the header and the
                // detail rows to BuildReportResultAsync, and returns its result unchanged.
                return await BuildReportResultAsync(doc.CompanyId, null, header, Details);
            }
            catch(Exception ex)
            {
                // Any exception from the queries or the formatting helpers is logged and not
                // rethrown.
                AppLogger.LogError(ex);
                return new ReportResult { Header = null, Details = new List<dynamic>(), CompanyInfo = null };
            }
        }
    }
}
