/*
 * Loads every invoice line for the current product and shows it in GrdDetail with a summary label.
 * It first cancels any earlier load, then builds one EF Core query over invoices of the selected
 * types. That query is filtered by the session company and branch, the Persian From/To dates and
 * the live search text, and projects one row per matching detail line. After the query runs, type
 * ids are mapped to captions, rows are numbered and converted to a DataTable for the grid. The
 * shared token source lets a newer call cancel an older one. The captions come from a file-scoped
 * constants class.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using FastReport;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Linq.Expressions;
using PrintReport = FastReport.Report;

namespace Belvivex.App.Forms.Reports.Prd
{
  public partial class FrmPrdProfileReport : BaseForm
  {
    /// <summary>
    /// The method returns early when no product is set or no invoice type is chosen; in both cases
    /// the grid and label keep their current contents.
    /// </summary>
    private async void LoadReport()
    {
      if (_productId <= 0) return;

      //Validate required fields
      List<long> invoiceTypeIds = GetSelectedInvoiceTypeIds();
      if (invoiceTypeIds.Count == 0) return;

      //Cancel previous operation
      _cancellationTokenSource?.Cancel();
      // Cancel comes before Dispose so the earlier load observes cancellation. Each call then gets
      // a fresh source, so only the latest call's token stays live.
      _cancellationTokenSource?.Dispose();
      _cancellationTokenSource = new CancellationTokenSource();
      var ct = _cancellationTokenSource.Token;

      // The grid is cleared and disabled while loading, and the finally block always re-enables
      // it.
      if (!IsDisposed)
      {
        GrdDetail.Enabled = false;
        GrdDetail.DataSource = null;
      }

      try
      {
        this.Cursor = Cursors.WaitCursor;
        // The context is created per call and disposed when the try block ends.
        await using var context = await _contextFactory.CreateDbContextAsync(ct);


        // A date whose text fails to parse stays null, so that bound is not applied at all.
        DateTime? FromDate = null;
        DateTime? ToDate = null;

        //Parse Persian dates
        if (DateTimeHelper.TryParsePersianDateToGregorian(_filterPanel.TxtFromDate.Text, out DateTime parsedFromDate))
          FromDate = parsedFromDate;

        if (DateTimeHelper.TryParsePersianDateToGregorian(_filterPanel.TxtToDate.Text, out DateTime parsedToDate))
          ToDate = parsedToDate;

        // This keeps invoices having at least one line for the product. SelectMany below then
        // emits each such line, so an invoice with two lines for the product gives two rows.
        IQueryable<Invoices> InvQuery = context.Invoices
          .AsNoTracking()
          .Where(i => i.InvoiceDetails.Any(x => x.ProductId == _productId));

        InvQuery = InvQuery.AsQueryable()
          .Where(i => invoiceTypeIds.Contains(i.InvoiceTypeId));


        // A company or branch id of zero or less means that filter is not applied.
        if (Session.Current.CompanyId > 0)
          InvQuery = InvQuery.Where(i => i.CompanyId == Session.Current.CompanyId);
        if (Session.Current.BranchId > 0)
          InvQuery = InvQuery.Where(i => i.BranchId == Session.Current.BranchId);

        // Date filters
        if (FromDate.HasValue)
          InvQuery = InvQuery.Where(i => i.DocDate >= FromDate.Value);

        if (ToDate.HasValue)
          InvQuery = InvQuery.Where(i => i.DocDate <= ToDate.Value);

        //Live search
        string searchText = _filterPanel.TxtLiveSearch.Text.Trim();
        if (!string.IsNullOrEmpty(searchText))
        {
          // Invoices without a person account can match only through their document number as
          // text.
          InvQuery = InvQuery.Where(i =>
            (i.PersonFloatAccount != null &&
            (i.PersonFloatAccount.Name.Contains(searchText) ||
            i.PersonFloatAccount.Code.Contains(searchText))) ||
            (i.DocNo.ToString().Contains(searchText)));
        }

        var query = InvQuery.SelectMany(
            i => i.InvoiceDetails.Where(id => id.ProductId == _productId),
            (i, id) => new
            {
              i.DocDate,
              i.DocNo,
              i.InvoiceTypeId,
              PersonCode = i.PersonFloatAccount.Code,
              PersonName = i.PersonFloatAccount.Name,
              id.Quantity,
              MeasureUnit = id.Unit.Name,
              id.UnitPrice,
              id.DiscountPercent,
              id.DiscountAmount,
              id.TaxPercent,
              id.TaxAmount,
              id.TotalAmount,
              id.CalculatedQuantity,
              MainMeasureUnit = id.Product.Unit.Name,
              ProductName = id.Product.Name,
              id.ProductId
            });


        // Execute query
        var lst = await query
          .OrderByDescending(eq => eq.DocDate)
          .ThenByDescending(eq => eq.DocNo)
          .ToListAsync(ct);

        // Cancellation during the await jumps to the OperationCanceledException handler, which
        // discards the result silently.
        ct.ThrowIfCancellationRequested();

        // The form may have closed while the query ran.
        if (IsDisposed) { return; } //Disposed check

        //Mapping InvoiceType
        var InvoiceTypeNames = new Dictionary<long, string>
        {
          { (long)InvoiceTypes.ERV, FrmPrdProfileReportResources.ERVCaption },
          { (long)InvoiceTypes.OzvRsd, FrmPrdProfileReportResources.OzvRsdCaption },
          { (long)InvoiceTypes.FSH, FrmPrdProfileReportResources.FSHCaption },
          { (long)InvoiceTypes.FSHBarg, FrmPrdProfileReportResources.FSHBargCaption },
        };

        // RowNo follows the newest-first order, so row 1 is the latest document. An invoice type
        // id missing from the map is shown as its number, e.g. 7 becomes "7".
        var lst2 =
            lst.Select((eq, index) => new
            {
              RowNo = index + 1,
              DocDate = DateTimeHelper.ToPersianDate(eq.DocDate),
              eq.DocNo,
              InvoiceTypeName = InvoiceTypeNames.GetValueOrDefault(eq.InvoiceTypeId, eq.InvoiceTypeId.ToString()),
              eq.PersonCode,
              eq.PersonName,
              eq.Quantity,
              eq.MeasureUnit,
              eq.UnitPrice,
              eq.DiscountPercent,
              eq.DiscountAmount,
              eq.TaxPercent,
              eq.TaxAmount,
              eq.TotalAmount,
              eq.CalculatedQuantity,
              eq.MainMeasureUnit
            }).ToList();


        //Convert to DataTable
        DataTable dt = ToDataTable(lst2);
        // The grid is configured with the new table before BindFormatting and SelectSum run on it.
        DataGridConfigurator(dt);

        //Summary
        ct.ThrowIfCancellationRequested();
        BindFormatting(GrdDetail);
        SelectSum(GrdDetail);

        // With zero rows the label is left untouched, so it can still show the previous result.
        if (dt.Rows.Count > 0)
        {
          // Both sums read the columns as decimal; the record count below uses lst.Count, which
          // equals the row count.
          decimal totalCalcQty = dt.AsEnumerable().Sum(r => r.Field<decimal>("CalculatedQuantity"));
          decimal totalPrice = dt.AsEnumerable().Sum(r => r.Field<decimal>("TotalAmount"));
          string prd_date = FrmPrdProfileReportResources.EmptyCaption;

          // With both dates, the period text is PeriodsCaption, from date, ToPersianWord, to date.
          // With only one date, it is the matching caption plus that date. With neither date, it
          // stays EmptyCaption.
          if (FromDate.HasValue && ToDate.HasValue)
          {
            prd_date = $"{FrmPrdProfileReportResources.PeriodsCaption}{DateTimeHelper.ToPersianDate(FromDate.Value)} {FrmPrdProfileReportResources.ToPersianWord} {DateTimeHelper.ToPersianDate(ToDate.Value)}";
          }
          else if (FromDate.HasValue)
          {
            prd_date = $"{FrmPrdProfileReportResources.PeriodsCaption}{DateTimeHelper.ToPersianDate(FromDate.Value)}";
          }
          else if (ToDate.HasValue)
          {
            prd_date = $"{FrmPrdProfileReportResources.PeriRepoCap}{DateTimeHelper.ToPersianDate(ToDate.Value)}";
          }

          // N2 gives two decimals with group separators, e.g. 1234.5 becomes "1,234.50" under an
          // invariant-style culture.
          lblReportInfo.Text = $"{FrmPrdProfileReportResources.ReportItemCaption} {_itemName}{prd_date}{FrmPrdProfileReportResources.RecordCapiton}{lst.Count}{FrmPrdProfileReportResources.TotalQuantityCaption}{totalCalcQty:N2}{FrmPrdProfileReportResources.ToManat}{FrmPrdProfileReportResources.TotalPriceCaption}{totalPrice:N2}";
          lblReportInfo.Visible = true;
        }
      }
      catch (OperationCanceledException)
      {
        //Ignore
      }
      catch (Exception ex)
      {
        // The error is always logged, but a message box appears only while the form is alive.
        AppLogger.LogError(ex, FrmPrdProfileReportResources.ErrorLogTitle);
        if (!IsDisposed)
          CustomMessageBox.Show(FrmPrdProfileReportResources.ErrorCaption + ex.Message, FrmPrdProfileReportResources.GeneralOperationNameCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        // This also runs after cancellation, so the cursor and grid are restored on every path.
        if (!IsDisposed)
        {
          this.Cursor = Cursors.Default;
          GrdDetail.Enabled = true;
        }
      }
    }
  }
}

#region Resources

namespace Belvivex.App.Forms.Reports.Prd
{
  /// <summary>
  /// The file modifier limits these constants to this source file.
  /// </summary>
  static file class FrmPrdProfileReportResources
  {
    public const string EmptyCaption = "";
    public const string ErrorLogTitle = "Inv Visit report load error";
    public const string GeneralOperationNameCaption = "عملیات کلی";
    public const string ErrorCaption = "خطایی در بازیابی داده ها پیش آمد: ";
    public const string ReportItemCaption = "گزارش حرکت کالای ";
    public const string PeriodsCaption = " از تاریخ ";
    public const string PeriRepoCap = " تا تاریخ ";
    public const string ToPersianWord = " تا ";
    public const string RecordCapiton = " شامل ";
    public const string TotalQuantityCaption = " ردیف ، مجموع تعداد = ";
    public const string TotalPriceCaption = " مجموع مبلغ=";
    public const string ToManat = " مانده ";
    public const string ERVCaption = "ERV";
    public const string OzvRsdCaption = "OzvRsd";
    public const string FSHCaption = "FSH";
    public const string FSHBargCaption = "FSHBarg";
  }
}
#endregion
