/*
 * Builds the printable data for one inventory count document by reading the document header and
 * its detail rows in one database context, computing totals, difference counts, extremes and an
 * accuracy figure in memory, and merging them into a single flattened header object. That header
 * and the detail rows go to BuildReportResultAsync along with the company id. Any failure, and an
 * id with no matching document, both produce the same empty ReportResult.
 */
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{
    public partial class ReportDataService : IReportDataService
    {

        /// <summary>
        /// Takes the id of an inventory count and returns its report data, or an empty ReportResult
        /// with a null Header when nothing is found or anything throws.
        /// </summary>
        public async Task<ReportResult> GetInventoryCountPrintDataAsync(long inventoryCountId)
        {
            // Every exception is caught below, so callers never see an error. A failure looks the
            // same as a missing document.
            try
            {
                // A fresh context comes from the factory for each call. It is disposed when the
                // method returns, after BuildReportResultAsync has been awaited.
                using var context = _dbContextFactory.CreateDbContext();

                // Read-only projection without change tracking, so only the listed columns and the
                // related warehouse, branch, company and user names are loaded.
                var header = await context.InventoryCounts
                    .AsNoTracking()
                    .Where(x => x.Id == inventoryCountId)
                    .Select(x => new
                    {
                        x.Id,
                        x.DocNo,
                        x.DocDate,
                        x.Description,
                        x.CalculatedInputAmount,
                        x.CalculatedOutputAmount,
                        x.CustomField1,
                        x.CustomField2,
                        x.CustomField3,
                        x.RecordStatusTypeId,
                        WarehouseName = x.Warehouse.Name,
                        WarehouseCode = x.Warehouse.Code,
                        BranchName = x.Branch.Name,
                        CompanyName = x.Company.Name,
                        InsertedByUser = x.InsertedByNavigation.Name,
                        InsertedDateTime = x.InsertServerDateTime,
                        UpdatedByUser = x.UpdatedByNavigation.Name,
                        UpdatedDateTime = x.UpdateServerDateTime,
                        x.CompanyId,
                    })
                    .FirstOrDefaultAsync();

                // An unknown id returns here with an empty detail list, before any detail query
                // runs.
                if (header == null)
                    return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };

                // Turns the stored numeric status into display text through the RecordStatus enum.
                string recordStatusText = AppEnumHelper.GetName<AppEnums.RecordStatus>(header.RecordStatusTypeId);

                // Rows are sorted by Id, which fixes their print order and decides ties in the max
                // and min product lookups below. Difference is CalculatedQuantity minus
                // CurrentInventory, so 12 against 10 gives 2, and a row with no cost price gets a
                // DifferenceAmount of 0. DifferencePercentage divides by the absolute current
                // inventory: 2 over 10 gives 20. When current inventory is 0, the value is 100 if
                // CountedQuantity is non-zero and 0 otherwise.
                var details = await context.InventoryCountDetails
                    .AsNoTracking()
                    .Where(d => d.InventoryCountId == inventoryCountId)
                    .OrderBy(d => d.Id)
                    .Select(d => new
                    {
                        d.Id,
                        ProductName = d.Product.Name,
                        ProductCode = d.Product.Code,
                        UnitName = d.Unit.Name,
                        MainUnitName = d.MainUnit.Name,
                        d.CurrentInventory,
                        d.CountedQuantity,
                        d.CalculatedQuantity,
                        d.CalculatedInputQuantity,
                        d.CalculatedOutputQuantity,
                        d.MainUnitCostPrice,
                        d.CalculatedInputAmount,
                        d.CalculatedOutputAmount,
                        Difference = d.CalculatedQuantity - d.CurrentInventory,
                        DifferenceAmount = (d.CalculatedQuantity - d.CurrentInventory) * (d.MainUnitCostPrice ?? 0),
                        DifferencePercentage = d.CurrentInventory != 0 ? Math.Round((d.CalculatedQuantity - d.CurrentInventory) / Math.Abs(d.CurrentInventory) * 100, 2) : (d.CountedQuantity != 0 ? 100 : 0),
                        DifferenceStatus = d.CalculatedQuantity > d.CurrentInventory ? "مثبت" : d.CalculatedQuantity < d.CurrentInventory ? "منفی" : "بدون تغییر",
                        d.Description
                    })
                    .ToListAsync();

                // All totals are computed over the list already in memory, not by new queries. An
                // empty list gives zeros throughout.
                var totalCurrentInventory = details.Sum(d => d.CurrentInventory);
                var totalCountedQuantity = details.Sum(d => d.CountedQuantity);
                var totalCalculatedQuantity = details.Sum(d => d.CalculatedQuantity);
                var totalCalculatedInputQuantity = details.Sum(d => d.CalculatedInputQuantity);
                var totalCalculatedOutputQuantity = details.Sum(d => d.CalculatedOutputQuantity);
                // Positive and negative row differences cancel in this sum, so rows of +5 and -5
                // total 0.
                var totalDifference = details.Sum(d => d.Difference);
                var totalDifferenceAmount = details.Sum(d => d.DifferenceAmount);
                // The amount is converted to words without its sign. Whether it is a surplus or a
                // shortage is shown only by the overall status labels.
                var totalDifferenceInWords = Belvivex.App.Utilities.Helpers.PersianNumberToWords.Convert(Math.Abs(totalDifferenceAmount));
                var itemsCount = details.Count;
                var itemsWithDifference = details.Count(d => d.Difference != 0);
                var itemsWithPositiveDifference = details.Count(d => d.Difference > 0);
                var itemsWithNegativeDifference = details.Count(d => d.Difference < 0);
                var itemsWithNoDifference = details.Count(d => d.Difference == 0);
                // The decimal cast prevents integer division. 3 of 8 rows gives 37.5 rather than
                // 0. With no rows, all three percentages are 0.
                var itemsDifferencePercentage = itemsCount > 0 ? Math.Round((decimal)itemsWithDifference / itemsCount * 100, 2) : 0;
                var itemsPositiveDifferencePercentage = itemsCount > 0 ? Math.Round((decimal)itemsWithPositiveDifference / itemsCount * 100, 2) : 0;
                var itemsNegativeDifferencePercentage = itemsCount > 0 ? Math.Round((decimal)itemsWithNegativeDifference / itemsCount * 100, 2) : 0;
                // These checks keep an empty count from calling Max, Min or the ordering lookups.
                // Zero differences and a fixed fallback label are reported instead.
                var maxDifference = details.Any() ? details.Max(d => d.Difference) : 0;
                var minDifference = details.Any() ? details.Min(d => d.Difference) : 0;
                // OrderByDescending is stable, so among rows tied for the largest difference the
                // one with the lowest Id is named.
                var maxDifferenceProduct = details.Any() ? details.OrderByDescending(d => d.Difference).FirstOrDefault()?.ProductName : "نامشخص";
                var minDifferenceProduct = details.Any() ? details.OrderBy(d => d.Difference).FirstOrDefault()?.ProductName : "نامشخص";
                // Both status variables use the same sign test on the net total difference. They
                // differ only in which fixed label set they return.
                var overallStatus = totalDifference > 0 ? "اضافی" : totalDifference < 0 ? "کسری" : "بدون تغییر";
                var overallStatusPersian = totalDifference > 0 ? "مازاد" : totalDifference < 0 ? "کمبود" : "عدم تغییر";
                // Accuracy is 100 minus the net difference as a percentage of net current
                // inventory. For a total of 200 and a difference of -10 it is 95. It goes below
                // zero when the net difference is larger than the total. With zero current
                // inventory it is 100 if nothing was counted and 0 otherwise.
                var accuracyPercentage = totalCurrentInventory != 0 ? Math.Round(((1 - (Math.Abs(totalDifference) / Math.Abs(totalCurrentInventory))) * 100), 2) : (totalCountedQuantity == 0 ? 100 : 0);

                // Flattens everything into one object for the report template. Null text fields
                // become empty strings, and missing users or timestamps become a fixed fallback
                // label. Timestamps are printed as a Persian date plus HH:mm. CreatedAt and
                // PersianDate are taken from the local clock at print time.
                var headerData = new
                {
                    header.Id,
                    header.DocNo,
                    header.DocDate,
                    DocDatePersian = DateTimeHelper.ToPersianDate(header.DocDate),
                    header.WarehouseName,
                    header.WarehouseCode,
                    header.BranchName,
                    header.CompanyName,
                    RecordStatusText = recordStatusText,
                    Description = header.Description ?? string.Empty,
                    CustomField1 = header.CustomField1 ?? string.Empty,
                    CustomField2 = header.CustomField2 ?? string.Empty,
                    CustomField3 = header.CustomField3 ?? string.Empty,
                    InsertedByUser = header.InsertedByUser ?? "نامشخص",
                    InsertedDateTime = header.InsertedDateTime.HasValue ? DateTimeHelper.ToPersianDate(header.InsertedDateTime.Value) + " " + header.InsertedDateTime.Value.ToString("HH:mm") : "نامشخص",
                    UpdatedByUser = header.UpdatedByUser ?? "نامشخص",
                    UpdatedDateTime = header.UpdatedDateTime.HasValue ? DateTimeHelper.ToPersianDate(header.UpdatedDateTime.Value) + " " + header.UpdatedDateTime.Value.ToString("HH:mm") : "نامشخص",
                    CalculatedInputAmount = header.CalculatedInputAmount,
                    CalculatedOutputAmount = header.CalculatedOutputAmount,
                    CalculatedAmountDifference = header.CalculatedInputAmount - header.CalculatedOutputAmount,
                    TotalCurrentInventory = totalCurrentInventory,
                    TotalCountedQuantity = totalCountedQuantity,
                    TotalCalculatedQuantity = totalCalculatedQuantity,
                    TotalCalculatedInputQuantity = totalCalculatedInputQuantity,
                    TotalCalculatedOutputQuantity = totalCalculatedOutputQuantity,
                    TotalDifference = totalDifference,
                    TotalDifferenceAmount = totalDifferenceAmount,
                    TotalDifferenceInWords = totalDifferenceInWords,
                    ItemsCount = itemsCount,
                    ItemsWithDifference = itemsWithDifference,
                    ItemsWithPositiveDifference = itemsWithPositiveDifference,
                    ItemsWithNegativeDifference = itemsWithNegativeDifference,
                    ItemsWithNoDifference = itemsWithNoDifference,
                    ItemsDifferencePercentage = itemsDifferencePercentage,
                    ItemsPositiveDifferencePercentage = itemsPositiveDifferencePercentage,
                    ItemsNegativeDifferencePercentage = itemsNegativeDifferencePercentage,
                    MaxDifference = maxDifference,
                    MinDifference = minDifference,
                    MaxDifferenceProduct = maxDifferenceProduct,
                    MinDifferenceProduct = minDifferenceProduct,
                    OverallStatus = overallStatus,
                    OverallStatusPersian = overallStatusPersian,
                    AccuracyPercentage = accuracyPercentage,
                    CreatedAt = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                    PersianDate = DateTimeHelper.ToPersianDate(DateTime.Now),
                    CompanyLogo = "Logo/Logo.png",
                    Currency = AppSettingsHolder.GetCurrencyName(),
                    CurrentPersianDate = DateTimeHelper.GetCurrentPersianDate()
                };

                // Details is typed as a list of objects, so the anonymous rows are cast before
                // being passed on with the header and the company id.
                return await BuildReportResultAsync(header.CompanyId, null, headerData, details.Cast<object>().ToList());
            }
            catch (Exception ex)
            {
                // Logs the exception before swallowing it.
                AppLogger.LogError(ex);
                // Same empty shape as the not-found return, so callers can check Header for null
                // in both cases.
                return new ReportResult { Header = null, Details = new List<object>(), CompanyInfo = null };
            }
        }
    }
}
