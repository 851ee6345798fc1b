using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.Reports.Prd;

public partial class FrmPrdProfileReport : BaseForm
{
    /// <summary>
    /// Loads every invoice line of the current product that matches the filters. Each call cancels
    /// the one still running, so only the latest call fills the grid.
    /// </summary>
    private async Task LoadReportAsync()
    {
        if (_productId <= 0) return;

        var invoiceTypesId = GetInvoiceTypesFromFilters();
        // With no invoice type selected the query is skipped and the grid keeps its current
        // contents.
        if (invoiceTypesId.Count == 0) return;

        // Cancel the earlier run before replacing its source, so a slower earlier query stops at
        // its next cancellation check instead of overwriting newer results.
        _searchCancellationTokenSource?.Cancel();
        _searchCancellationTokenSource?.Dispose();
        _searchCancellationTokenSource = new CancellationTokenSource();
        CancellationToken cancellationToken = _searchCancellationTokenSource.Token;

        if (!IsDisposed)
        {
            dgvReport.Enabled = false;
            dgvReport.DataSource = null;
        }

        try
        {
            Cursor = Cursors.WaitCursor;

            await using DBContext dbContext = await _dbContextFactory.CreateDbContextAsync(cancellationToken);

            DateTime? fromDate = null;
            DateTime? toDate = null;
            // Date text that does not parse leaves that bound open instead of rejecting the
            // filter.
            if (DateTimeHelper.TryParsePersianDateToGregorian(reportFilters.TxtFromDate.Text, out DateTime fromD))
                fromDate = fromD;
            if (DateTimeHelper.TryParsePersianDateToGregorian(reportFilters.TxtToDate.Text, out DateTime toD))
                toDate = toD;

            decimal reportSum = 0;
            decimal reportMainUnitsQty = 0;

            string searchText = reportFilters.TxtLiveSearch.Text.Trim();

            // An invoice with several lines for this product yields one row per line. Document
            // number breaks ties between rows with the same date.
            var items = await dbContext.Invoices
                .AsNoTracking()
                .Where(i => i.InvoiceDetails.Any(d => d.ProductId == _productId) && invoiceTypesId.Contains(i.InvoiceTypeId) && (Session.Current.CompanyId > 0 ? i.BranchId == Session.Current.CompanyId : true) && (Session.Current.BranchId > 0 ? i.BranchId == Session.Current.BranchId : true) &&
                (fromDate != null ? i.DocDate >= fromDate : true) &&
                (toDate != null ? i.DocDate <= toDate : true) &&
                (string.IsNullOrEmpty(searchText) ? true : (i.PersonFloatAccount != null && i.PersonFloatAccount.Name.Contains(searchText) || (i.PersonFloatAccount != null && i.PersonFloatAccount.Code.Contains(searchText)) || i.DocNo.ToString().Contains(searchText))))
                .SelectMany(i => i.InvoiceDetails.Where(d => d.ProductId == _productId), (i, d) => new
                {
                    i.DocDate,
                    i.DocNo,
                    i.InvoiceTypeId,
                    PersonCode = i.PersonFloatAccount.Code,
                    PersonName = i.PersonFloatAccount.Name,
                    d.Quantity,
                    MeasureUnit = d.Unit.Name,
                    d.CalculatedQuantity,
                    MainMeasureUnit = d.Unit.Name,
                    Id = i.Id,
                    ProductId = d.ProductId
                })
                .OrderByDescending(g => g.DocDate).ThenByDescending(g => g.DocNo)
                .ToListAsync(cancellationToken);

            // After the await, a superseded call stops here before touching the grid, and a closed
            // form is left alone.
            cancellationToken.ThrowIfCancellationRequested();
            if (IsDisposed) return;

            // An invoice type outside 1–4 makes the lookup below throw. The general catch then
            // reports it as an error.
            var invoiceTypes = new Dictionary<long, string>()
                {
                    { 1, Resources.mdlResources.BasicInvoice },
                    { 2, Resources.mdlResources.Branch },
                    { 3, Resources.mdlResources.Contract },
                    { 4, Resources.mdlResources.Repair }
                };

            // These property names become the DataTable column names. The totals below read two of
            // them by name, so renaming them breaks the sums.
            var dataSource = items.Select((i, index) => new
            {
                ردیف = index + 1,
                کدطرفحساب = i.PersonCode,
                نام_حسابداری_طرف_حساب = i.PersonName,
                نوعسند = invoiceTypes[i.InvoiceTypeId],
                تاریخ_سند = i.DocDate.ToPersianDate(),
                شماره_سند = i.DocNo,
                تعداد_بهایعملی = i.Quantity,
                واحد = i.MeasureUnit,
                تعدادی = i.CalculatedQuantity,
                واحد_مبناء = i.MainMeasureUnit,
                کد_سند = i.Id
            }).ToList();

            DataTable itemsList = ToDataTable(dataSource);

            BindDataSource(itemsList);
            cancellationToken.ThrowIfCancellationRequested();

            Format(dgvReport);
            SetColumnWidths(dgvReport);

            // With no rows, the summary label is left as it was.
            if (itemsList.Rows.Count > 0)
            {
                // The record-count total adds up CalculatedQuantity, and the other total adds up
                // Quantity.
                reportSum = itemsList.AsEnumerable().Sum(r => r.Field<decimal>("تعدادی"));
                reportMainUnitsQty = itemsList.AsEnumerable().Sum(r => r.Field<decimal>("تعداد_بهایعملی"));

                string reportPeriod = Resources.mdlResources.AllReport;

                if (fromDate != null && toDate != null)
                {
                    reportPeriod = $"{Resources.mdlResources.FromDate}{DateTimeHelper.ToPersianDate(fromDate)}{Resources.mdlResources.To}{DateTimeHelper.ToPersianDate(toDate)}";
                }
                else if (fromDate != null)
                {
                    reportPeriod = $"{Resources.mdlResources.FromDate}{DateTimeHelper.ToPersianDate(fromDate)}";
                }
                else if (toDate != null)
                {
                    reportPeriod = $"{Resources.mdlResources.UntilDate}{DateTimeHelper.ToPersianDate(toDate)}";
                }

                lblReport.Text = $"{Resources.mdlResources.ReportPeriod} {_productName} {reportPeriod} {Environment.NewLine} {Resources.mdlResources.TotalSalesInvoices} {items.Count} {Resources.mdlResources.Record} {Environment.NewLine} {Resources.mdlResources.EbtalItemsQTY} {reportSum} {Environment.NewLine} {Resources.mdlResources.FactorItemQty} {reportMainUnitsQty}";
                lblReport.Visible = true;
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            Utilities.Logger.AppLogger.LogError(ex, "dataGridView_CellMouseDoubleClick");
            if (!IsDisposed)
            {
                CustomMessageBox.Show(global::Belvivex.App.Forms.Resources.mdlResources.RegErrorMessage + ex.Message, global::Belvivex.App.Forms.Resources.mdlResources.DisplaySalesReport, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        finally
        {
            if (!IsDisposed)
            {
                Cursor = Cursors.Default;
                dgvReport.Enabled = true;
            }
        }
    }
}
