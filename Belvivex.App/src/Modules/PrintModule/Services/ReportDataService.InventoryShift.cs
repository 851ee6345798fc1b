/*
 * Builds the printable data for one inventory shift document. It loads the shift header with
 * warehouse, branch, company and user names in one projected query, then loads its detail lines
 * with a value for each line. Totals, extremes and averages are computed in memory and merged with
 * the header fields into one flat header object. That object goes to BuildReportResultAsync along
 * with the shift's company id. A missing shift or any exception gives an empty result with a null
 * header and null company info.
 */
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services;

public partial class ReportDataService : IReportDataService
{
    public async Task<ReportResult> GetInventoryShiftReportDataAsync(long shiftId)
    {
        try
        {
            // The context comes from the factory on each call and is disposed when the method
            // exits, so nothing is shared between report requests.
            using var ctx = _dbContextFactory.CreateDbContext();
            // AsNoTracking with an anonymous projection reads only the listed columns and the
            // names from related entities, without tracking entities.
            var shift = await ctx.InventoryShifts.AsNoTracking().Where(s => s.Id == shiftId).Select(s => new
                { s.Id, s.DocNo, s.DocDate, s.Description, s.CustomField1, s.CustomField2, s.CustomField3, s.RecordStatusTypeId, SourceWarehouseName = s.SourceWarehouse.Name, SourceWarehouseCode = s.SourceWarehouse.Code, SourceWarehouseAddress = s.SourceWarehouse.Address, DestinationWarehouseName = s.DestinationWarehouse.Name, DestinationWarehouseCode = s.DestinationWarehouse.Code, DestinationWarehouseAddress = s.DestinationWarehouse.Address, BranchName = s.Branch.Name, CompanyName = s.Company.Name, InsertedByUser = s.InsertedByNavigation.Name, InsertedDateTime = s.InsertServerDateTime, UpdatedByUser = s.UpdatedByNavigation.Name, UpdatedDateTime = s.UpdateServerDateTime, s.CompanyId }).FirstOrDefaultAsync();
            // An unknown shift id returns the same empty shape as the error path instead of
            // throwing.
            if (shift == null) return new() { Header = null, Details = [], CompanyInfo = null };

            var recordStatusName = AppEnumHelper.GetName<RecordStatus>(shift.RecordStatusTypeId);

            // Values are computed in the query, and a missing cost counts as zero. For example,
            // quantity 5 at cost 20 gives 100, while quantity 5 with no cost gives 0. Ordering by
            // Id keeps lines in insertion order for printing and for the tie-breaks below.
            var details = await ctx.InventoryShiftDetails.AsNoTracking().Where(d => d.InventoryShiftId == shiftId).OrderBy(d => d.Id).Select(d => new
            {
                d.Id, ProductName = d.Product.Name, ProductCode = d.Product.Code, ProductBarcode = d.Product.Barcode, ProductCategory = d.Product.ProductCategory.Name, ProductBrand = d.Product.Brand, ProductModel = d.Product.ModelName, UnitName = d.Unit.Name, MainUnitName = d.MainUnit.Name, d.Quantity, d.CalculatedQuantity, d.MainUnitCostPrice, d.TotalCostPrice, TotalValue = d.Quantity * (d.MainUnitCostPrice ?? 0), CalculatedTotalValue = d.CalculatedQuantity * (d.MainUnitCostPrice ?? 0), d.Description
            }).ToListAsync();

            // Sums and counts of an empty list are zero, but Max, Min and Average throw on an
            // empty sequence, so each of those is guarded by Any().
            var summary = new
            {
                TotalQuantity = details.Sum(d => d.Quantity), TotalCalculatedQuantity = details.Sum(d => d.CalculatedQuantity), TotalCostPrice = details.Sum(d => d.TotalCostPrice ?? 0), TotalValue = details.Sum(d => d.TotalValue), TotalCalculatedValue = details.Sum(d => d.CalculatedTotalValue), ItemsCount = details.Count,
                ItemsWithCost = details.Count(d => d.MainUnitCostPrice.HasValue), ItemsWithoutCost = details.Count(d => !d.MainUnitCostPrice.HasValue),
                MaxQuantity = details.Any() ? details.Max(d => d.Quantity) : 0, MinQuantity = details.Any() ? details.Min(d => d.Quantity) : 0, AverageQuantity = details.Any() ? Math.Round(details.Average(d => d.Quantity), 2) : 0,
                MaxValue = details.Any() ? details.Max(d => d.TotalValue) : 0, MinValue = details.Any() ? details.Min(d => d.TotalValue) : 0, AverageValue = details.Any() ? Math.Round(details.Average(d => d.TotalValue), 2) : 0
            };

            // LINQ ordering is stable, so when quantities or values tie, the line with the lowest
            // Id wins. With no lines, each name falls back to the not-available text.
            var maxProduct = details.Any() ? details.OrderByDescending(d => d.Quantity).FirstOrDefault()?.ProductName : AppStrings.NotAvailable;
            var minProduct = details.Any() ? details.OrderBy(d => d.Quantity).FirstOrDefault()?.ProductName : AppStrings.NotAvailable;
            var maxValueProduct = details.Any() ? details.OrderByDescending(d => d.TotalValue).FirstOrDefault()?.ProductName : AppStrings.NotAvailable;
            var minValueProduct = details.Any() ? details.OrderBy(d => d.TotalValue).FirstOrDefault()?.ProductName : AppStrings.NotAvailable;

            // Both percentage and average are guarded against division by zero. For example, 3 of
            // 4 lines with a cost gives an ItemsWithCostPercent of 75.00, and a total value of 300
            // over a quantity of 12 gives an AverageItemValue of 25.
            var header = new
            {
                shift.Id, shift.DocNo, shift.DocDate, DocDatePersian = DateTimeHelper.ToPersianDate(shift.DocDate), shift.SourceWarehouseName, shift.SourceWarehouseCode, shift.SourceWarehouseAddress, shift.DestinationWarehouseName, shift.DestinationWarehouseCode, shift.DestinationWarehouseAddress, shift.BranchName, shift.CompanyName, RecordStatus = recordStatusName, Description = shift.Description ?? string.Empty, CustomField1 = shift.CustomField1 ?? string.Empty, CustomField2 = shift.CustomField2 ?? string.Empty, CustomField3 = shift.CustomField3 ?? string.Empty, InsertedBy = shift.InsertedByUser ?? AppStrings.NotAvailable, InsertedAt = shift.InsertedDateTime.HasValue ? $"{DateTimeHelper.ToPersianDate(shift.InsertedDateTime.Value)} {shift.InsertedDateTime.Value:HH:mm}" : AppStrings.NotAvailable, UpdatedBy = shift.UpdatedByUser ?? AppStrings.NotAvailable, UpdatedAt = shift.UpdatedDateTime.HasValue ? $"{DateTimeHelper.ToPersianDate(shift.UpdatedDateTime.Value)} {shift.UpdatedDateTime.Value:HH:mm}" : AppStrings.NotAvailable,
                summary.TotalQuantity, summary.TotalCalculatedQuantity, summary.TotalCostPrice, summary.TotalValue, TotalValueWords = PersianNumberToWords.Convert(summary.TotalValue), summary.ItemsCount, summary.ItemsWithCost, summary.ItemsWithoutCost, ItemsWithCostPercent = summary.ItemsCount > 0 ? Math.Round((decimal)summary.ItemsWithCost / summary.ItemsCount * 100, 2) : 0, summary.MaxQuantity, summary.MinQuantity, summary.AverageQuantity, MaxQuantityProduct = maxProduct, MinQuantityProduct = minProduct, summary.MaxValue, summary.MinValue, summary.AverageValue, MaxValueProduct = maxValueProduct, MinValueProduct = minValueProduct, AverageItemValue = summary.TotalQuantity != 0 ? Math.Round(summary.TotalValue / summary.TotalQuantity, 2) : 0,
                GeneratedAt = DateTime.Now.ToString("HH:mm:ss"), GeneratedDatePersian = DateTimeHelper.ToPersianDate(DateTime.Now), CurrencyName = AppStrings.Currency, CurrencySymbol = AppSettingsHolder.GetCurrencyName(), PersianDate = DateTimeHelper.GetCurrentPersianDate()
            };

            // Detail rows are anonymous, so they are cast to object to fit the shared result
            // builder.
            return await BuildReportResultAsync(shift.CompanyId, null, header, details.Cast<object>().ToList());
        }
        catch (Exception ex)
        {
            // The error is logged and swallowed, so callers get an empty result instead of an
            // exception.
            AppLogger.LogError(ex);
            return new() { Header = null, Details = [], CompanyInfo = null };
        }
    }
}
