using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// Supplies the data behind printed sales reports and documents via IReportDataService.
    /// </summary>
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// Picks the data of the record by the printing form's name (the form's Name, which is also the
        /// PrintTemplates.RelatedFormName of its templates). List forms print the same record kind as their
        /// detail form. An unknown form name is an error.
        /// </summary>
        public Task<ReportResult> GetReportDataAsync(string formName, long recordId, DateTime? fromDate = null, DateTime? toDate = null)
        {
            var name = formName ?? string.Empty;
            bool Has(string part) => name.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

            if (Has("OrderMaturity")) return GetMaturityCalculationReportAsync(recordId);
            if (Has("InvoiceMaturity")) return GetInvoiceMaturityReportDataAsync(recordId);
            if (Has("SaleOrder")) return GetOrderDataAsync(recordId);
            if (Has("TaxInvoice")) return GetTaxInvoiceReportDataAsync(recordId);
            if (Has("Invoice")) return GetInvoiceReportDataAsync(recordId);
            if (Has("AccDoc")) return PrepareReportDataAsync(recordId);
            if (Has("CheckPay")) return GetCheckPayReportDataAsync(recordId);
            if (Has("CheckRec")) return GetChequeData(recordId);
            if (Has("FloatAccountTurnover")) return GetAccountCardReportData(null, recordId, fromDate, toDate);
            if (Has("InventoryCount")) return GetInventoryCountPrintDataAsync(recordId);
            if (Has("InventoryShift")) return GetInventoryShiftReportDataAsync(recordId);
            if (Has("StockDoc")) return GetStockDocReportDataWithDetailsAsync(recordId);
            if (Has("Prd") || Has("Product")) return GetProductCartexReportAsync(recordId);

            throw new ArgumentException("No report data is defined for form " + name, nameof(formName));
        }

        /// <summary>
        /// A tax invoice prints its source sale invoice: the tax invoice's SourceInvoiceId is looked up first (as
        /// ReportService.PrintAndSaveReportAsync does). An unknown tax invoice gives the empty result of an unknown invoice.
        /// </summary>
        private async Task<ReportResult> GetTaxInvoiceReportDataAsync(long taxInvoiceId)
        {
            long sourceInvoiceId;
            using (var context = _dbContextFactory.CreateDbContext())
            {
                sourceInvoiceId = await context.TaxInvoices.AsNoTracking()
                    .Where(t => t.Id == taxInvoiceId)
                    .Select(t => t.SourceInvoiceId)
                    .FirstOrDefaultAsync();
            }
            return await GetInvoiceReportDataAsync(sourceInvoiceId);
        }
    }
}
