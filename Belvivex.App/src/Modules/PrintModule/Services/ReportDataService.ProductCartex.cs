/*
 * Builds a stock-card report for one inventory row. It loads the row with its product, warehouse,
 * branch, company and updating-user names, then the stock document the row last points to, then
 * the ten latest movements of that product in that warehouse. The movements become detail rows
 * with readable operation and flow names and are summed into totals and counts. The on-hand
 * quantity is compared with the product's order point to pick a status class, a label and a
 * percentage. Everything is merged into one header object and passed with the detail rows to
 * BuildReportResultAsync, while a missing row or any exception yields an empty result instead.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// The argument is compared with the inventory row's Id, not with its ProductId, so callers
        /// pass an inventory record id; the product id used for the movement query is read from
        /// that row.
        /// </summary>
        public async Task<ReportResult> GetProductCartexReportAsync(long productId)
        {
            try
            {
                // One context from the factory serves every query in this call and is disposed
                // when the method returns. All queries use AsNoTracking, so no entities stay
                // attached to it.
                using var context = _dbContextFactory.CreateDbContext();

                // A single projection pulls every name the header needs in one query.
                // ProductMinStock is the order point and ProductMaxStock is twice it: an order
                // point of 15 gives 15 and 30, while a null order point leaves both null.
                var stockRecord = await context.Inventory
                    .AsNoTracking()
                    .Where(x => x.Id == productId)
                    .Select(x => new
                    {
                        x.Id,
                        x.ProductId,
                        x.WarehouseId,
                        x.Quantity,
                        x.AverageCostPrice,
                        x.LastUpdateDateTime,
                        x.LastStockDocId,
                        ProductName = x.Product.Name,
                        ProductCode = x.Product.Code,
                        ProductBarcode = x.Product.Barcode,
                        ProductCategoryName = x.Product.ProductCategory.Name,
                        ProductCategoryCode = x.Product.ProductCategory.Code,
                        ProductBrand = x.Product.Brand,
                        ProductModel = x.Product.ModelName,
                        ProductDescription = x.Product.Description,
                        ProductMinStock = x.Product.OrderPoint,
                        ProductMaxStock = x.Product.OrderPoint * 2,
                        ProductUnitName = x.Product.Unit.Name,
                        WarehouseName = x.Warehouse.Name,
                        WarehouseCode = x.Warehouse.Code,
                        WarehouseAddress = x.Warehouse.Address,
                        BranchName = x.Branch.Name,
                        CompanyName = x.Company.Name,
                        UpdatedByUser = x.UpdatedByNavigation.Name,
                        x.CompanyId
                    })
                    .FirstOrDefaultAsync();

                // With no matching row the method returns at once with a null header, an empty
                // detail list and no company info, and BuildReportResultAsync is not called.
                if (stockRecord == null)
                {
                    return new ReportResult
                    {
                        Header = null,
                        Details = new List<object>(),
                        CompanyInfo = null
                    };
                }

                // These dash placeholders stay in the header when the row has no last document id
                // or that document is not found.
                string lastStockDocRef = "-";
                string lastDocDate = "-";
                string lastStockOpType = "-";

                if (stockRecord.LastStockDocId.HasValue)
                {
                    // Only the document number, date and operation type id are fetched, looked up
                    // by the id stored on the inventory row.
                    var lastStockDoc = await context.StockDocs
                        .AsNoTracking()
                        .Where(d => d.Id == stockRecord.LastStockDocId.Value)
                        .Select(d => new { d.DocNo, d.DocDate, d.StockOpTypeId })
                        .FirstOrDefaultAsync();

                    if (lastStockDoc != null)
                    {
                        lastStockDocRef = lastStockDoc.DocNo;
                        // The document date is shown as a Persian-calendar string and the
                        // operation type id as its StockOpType name.
                        lastDocDate = DateTimeHelper.ToPersianDate(lastStockDoc.DocDate);
                        lastStockOpType = AppEnumHelper.GetName<StockOpType>(lastStockDoc.StockOpTypeId);
                    }
                }

                // Last 10 Stock Movements
                var movements = await context.StockDocDetails
                    .AsNoTracking()
                    .Where(x => x.ProductId == stockRecord.ProductId && x.StockDoc.WarehouseId == stockRecord.WarehouseId)
                    .OrderByDescending(x => x.StockDoc.DocDate)
                    .Take(10)
                    .Select(x => new
                    {
                        x.StockDoc.DocNo,
                        x.StockDoc.DocDate,
                        DocDatePersian = DateTimeHelper.ToPersianDate(x.StockDoc.DocDate),
                        x.InputQuantity,
                        x.OutputQuantity,
                        x.CalculatedInputQuantity,
                        x.CalculatedOutputQuantity,
                        x.UnitCostPrice,
                        x.TotalCostPrice,
                        x.StockDoc.StockOpTypeId,
                        x.StockDoc.StockFlowTypeId,
                        Description = x.Description ?? x.StockDoc.Description,
                        QuantityChange = x.InputQuantity - x.OutputQuantity
                    })
                    .ToListAsync();

                // The query above orders by document date, newest first, and keeps only ten rows,
                // so the detail list and every summary figure cover at most those ten, not the
                // full history. This second projection runs in memory and turns the operation and
                // flow type ids into enum names. For an empty list the sums and counts come out as
                // zero, and the Max values fall back to 0 through the Any() check because Max
                // throws on an empty sequence.
                var details = movements
                    .Select(x => new
                    {
                        x.DocNo,
                        x.DocDate,
                        x.DocDatePersian,
                        x.InputQuantity,
                        x.OutputQuantity,
                        x.CalculatedInputQuantity,
                        x.CalculatedOutputQuantity,
                        x.UnitCostPrice,
                        x.TotalCostPrice,
                        StockOpTypeName = AppEnumHelper.GetName<StockOpType>(x.StockOpTypeId),
                        StockFlowTypeName = AppEnumHelper.GetName<StockFlowType>(x.StockFlowTypeId),
                        x.Description,
                        x.QuantityChange
                    })
                    .ToList();

                // Calculate summary statistics
                var summary = new
                {
                    TotalInputQuantity = details.Sum(x => x.InputQuantity),
                    TotalOutputQuantity = details.Sum(x => x.OutputQuantity),
                    TotalCalculatedInputQuantity = details.Sum(x => x.CalculatedInputQuantity),
                    TotalCalculatedOutputQuantity = details.Sum(x => x.CalculatedOutputQuantity),
                    TotalCostValue = details.Sum(x => x.TotalCostPrice ?? 0),
                    TotalQuantityChange = details.Sum(x => x.QuantityChange),
                    TransactionCount = details.Count,
                    InputTransactions = details.Count(x => x.InputQuantity > 0),
                    OutputTransactions = details.Count(x => x.OutputQuantity > 0),
                    MaxInputQuantity = details.Any() ? details.Max(x => x.InputQuantity) : 0,
                    MaxOutputQuantity = details.Any() ? details.Max(x => x.OutputQuantity) : 0
                };

                // Calculate percentage
                decimal percentage = 0;
                // Each branch below assigns both strings, which satisfies the compiler's
                // definite-assignment check before the header uses them.
                string stockStatus;
                string statusLabel;

                // This branch needs both bounds to be positive. Shortage is measured against min,
                // while the normal and surplus cases are measured against max.
                if ((stockRecord.ProductMinStock ?? 0) > 0 && (stockRecord.ProductMaxStock ?? 0) > 0)
                {
                    var min = stockRecord.ProductMinStock ?? 0;
                    var max = stockRecord.ProductMaxStock ?? 0;

                    // Below minimum, for example min 10, max 20 and quantity 4, the status is
                    // danger with 4 / 10 × 100 = 40.00. A quantity of zero or less gives 0
                    // instead.
                    if (stockRecord.Quantity < min)
                    {
                        stockStatus = "text-danger";
                        statusLabel = "کمبود موجودی";
                        percentage = stockRecord.Quantity > 0 ? Math.Round((stockRecord.Quantity / min) * 100, 2) : 0;
                    }
                    else if (stockRecord.Quantity > max)
                    {
                        // Above maximum, quantity 25 with max 20 gives 125.00, so values over 100
                        // mean the stock exceeds the upper bound.
                        stockStatus = "text-warning";
                        statusLabel = "مازاد موجودی";
                        percentage = Math.Round((stockRecord.Quantity / max) * 100, 2);
                    }
                    else
                    {
                        // Between the bounds, quantity 15 with max 20 gives 75.00. A quantity
                        // equal to min or max also lands here because both comparisons are strict.
                        stockStatus = "text-success";
                        statusLabel = "نرمال";
                        percentage = Math.Round((stockRecord.Quantity / max) * 100, 2);
                    }
                }
                else if ((stockRecord.ProductMinStock ?? 0) > 0)
                {
                    // With only a minimum, the percentage is always relative to min: quantity 6
                    // with min 10 gives 60.00 and a shortage, while quantity 12 gives 120.00 and
                    // the sufficient label.
                    var min = stockRecord.ProductMinStock ?? 0;
                    if (stockRecord.Quantity < min)
                    {
                        stockStatus = "text-danger";
                        statusLabel = "کمبود موجودی";
                        percentage = stockRecord.Quantity > 0 ? Math.Round((stockRecord.Quantity / min) * 100, 2) : 0;
                    }
                    else
                    {
                        stockStatus = "text-success";
                        statusLabel = "کافی";
                        percentage = Math.Round((stockRecord.Quantity / min) * 100, 2);
                    }
                }
                else
                {
                    // Without a positive order point there is nothing to compare with, so the
                    // status is undetermined and the percentage stays 0.
                    stockStatus = "text-secondary";
                    statusLabel = "نامشخص";
                    percentage = 0;
                }

                // Stock value is quantity times average cost, for example 12 × 2.50 = 30. The
                // header below shows it both as a number and in Persian words. In the header,
                // NetMovement is total input minus total output over the same ten movements, and
                // the Max fields come from the summary's guarded values.
                var totalValue = stockRecord.Quantity * stockRecord.AverageCostPrice;

                // Map to report header format
                var header = new
                {
                    Id = stockRecord.Id,
                    ProductName = stockRecord.ProductName,
                    ProductCode = stockRecord.ProductCode,
                    ProductBarcode = stockRecord.ProductBarcode,
                    ProductCategoryName = stockRecord.ProductCategoryName,
                    ProductCategoryCode = stockRecord.ProductCategoryCode,
                    ProductBrand = stockRecord.ProductBrand ?? "-",
                    ProductModel = stockRecord.ProductModel ?? "-",
                    ProductDescription = stockRecord.ProductDescription ?? "-",
                    ProductUnitName = stockRecord.ProductUnitName,
                    ProductMinStock = stockRecord.ProductMinStock?.ToString() ?? "-",
                    ProductMaxStock = stockRecord.ProductMaxStock?.ToString() ?? "-",
                    StockStatus = stockStatus,
                    StatusLabel = statusLabel,
                    Percentage = percentage,
                    CurrentQuantity = stockRecord.Quantity,
                    AverageCostPrice = stockRecord.AverageCostPrice,
                    TotalValue = totalValue,
                    TotalValueInWords = PersianNumberToWords.Convert(totalValue),
                    WarehouseName = stockRecord.WarehouseName,
                    WarehouseCode = stockRecord.WarehouseCode,
                    WarehouseAddress = stockRecord.WarehouseAddress ?? "-",
                    BranchName = stockRecord.BranchName,
                    CompanyName = stockRecord.CompanyName,
                    LastUpdatePersian = DateTimeHelper.ToPersianDate(stockRecord.LastUpdateDateTime),
                    LastUpdateTime = stockRecord.LastUpdateDateTime.ToString(AppConstants.PersianDateFormatMin),
                    UpdatedByUser = stockRecord.UpdatedByUser ?? "-",
                    LastStockDocRef = lastStockDocRef,
                    LastDocDate = lastDocDate,
                    LastStockOpType = lastStockOpType,
                    // Movement Summary
                    TransactionCount = summary.TransactionCount,
                    TotalInputQuantity = summary.TotalInputQuantity,
                    TotalOutputQuantity = summary.TotalOutputQuantity,
                    TotalCalculatedInputQuantity = summary.TotalCalculatedInputQuantity,
                    TotalCalculatedOutputQuantity = summary.TotalCalculatedOutputQuantity,
                    NetMovement = summary.TotalInputQuantity - summary.TotalOutputQuantity,
                    InputTransactions = summary.InputTransactions,
                    OutputTransactions = summary.OutputTransactions,
                    MaxInputQuantity = summary.MaxInputQuantity,
                    MaxOutputQuantity = summary.MaxOutputQuantity,
                    // Report Info
                    ReportDate = DateTime.Now.ToString(AppConstants.DateFormat24),
                    ReportPersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                    Currency = AppConstants.DefaultCurrency,
                    CurrencyTitle = AppSettingsHolder.GetCurrencyName(),
                    CurrentDateTime = DateTimeHelper.GetCurrentPersianDate()
                };

                // The anonymous detail rows are cast to object so they fit the result's list of
                // objects; their property names are what the report template reads.
                var props = details.Cast<object>().ToList();

                // The company id from the inventory row, the header and the rows go to the shared
                // builder, and the null second argument is passed through unchanged.
                return await BuildReportResultAsync(stockRecord.CompanyId, null, header, props);
            }
            catch (Exception ex)
            {
                // Any failure, whether in a query, a date conversion or the number-to-words step,
                // is logged and swallowed. The caller gets the same empty result as for a missing
                // row, so it cannot tell the two apart.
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
