/*
 * Builds a product's stock movement ledger for the grid: an opening balance from every matching
 * movement dated before the from-date, then one row per matching document line, ordered by date
 * and document number, with a running balance. Filters come from the form's productId and
 * warehouseId fields, the session's company and branch, and the filter bar's date and live-search
 * boxes; a zero or negative id means that filter is not applied. Each call cancels the previous
 * load through the shared reportCancellationTokenSource, fills a DataTable, passes it to
 * DisplayReport, then reapplies column setup and writes a summary label. Every UI step is skipped
 * once the form is disposed.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.Reports.Prd
{
    public partial class FrmPrdProfileReport : BaseForm
    {
        private async Task LoadReportDataAsync()
        {
            // A non-positive productId means no product is chosen, so the method returns before
            // touching the grid, cursor or token source.
            if (productId <= 0L)
            {
                return;
            }

            // Cancels any load still running from an earlier call and replaces the source; the
            // token captured here is checked after each await, so only the latest call gets past
            // those checks to fill the grid.
            reportCancellationTokenSource?.Cancel();
            reportCancellationTokenSource?.Dispose();
            reportCancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = reportCancellationTokenSource.Token;

            if (!base.IsDisposed)
            {
                // The grid is cleared and locked while loading; the finally block unlocks it.
                dgvReport.Enabled = false;
                dgvReport.DataSource = null;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                // One context per load, disposed when the method leaves; queries use AsNoTracking
                // because the rows are only read.
                await using DBContext dBContext = await dbContextFactory.CreateDbContextAsync(cancellationToken);

                DateTime? dateTime = null;
                DateTime? dateTime2 = null;

                // Text that does not parse as a Persian date leaves the bound null, which removes
                // that end of the range and, for the from-date, also the opening row.
                if (DateTimeHelper.TryParsePersianDateToGregorian(filterBar.TxtFromDate.Text, out var res))
                {
                    dateTime = res;
                }

                if (DateTimeHelper.TryParsePersianDateToGregorian(filterBar.TxtToDate.Text, out var res2))
                {
                    dateTime2 = res2;
                }

                cancellationToken.ThrowIfCancellationRequested();

                decimal num = 0m;

                // Opening balance: calculated input minus calculated output over every line for
                // this product on documents dated strictly before the from-date, under the same
                // warehouse, company and branch filters but not the live search. The pairs are
                // fetched and summed in memory; for example lines of 10 in and 4 out give 6.
                // Without a from-date it stays 0.
                if (dateTime.HasValue)
                {
                    num = (await dBContext.StockDocs.AsNoTracking().Where(
                        (StockDocs x) => x.StockDocDetails.Any((StockDocDetails y) => y.ProductId == productId) && 
                        x.DocDate < dateTime.Value).Where(
                        (StockDocs x) => warehouseId <= 0 || x.WarehouseId == warehouseId).Where(
                        (StockDocs x) => Session.Current.CompanyId <= 0 || x.CompanyId == Session.Current.CompanyId).Where(
                        (StockDocs x) => Session.Current.BranchId <= 0 || x.BranchId == Session.Current.BranchId).SelectMany(
                        (StockDocs x) => x.StockDocDetails.Where((StockDocDetails y) => y.ProductId == productId)).Select(
                        (StockDocDetails x) => new
                        {
                            Input = x.CalculatedInputQuantity,
                            Output = x.CalculatedOutputQuantity
                        }).ToListAsync(cancellationToken)).Sum((x) => x.Input - x.Output);
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Base query keeps documents with at least one line for the product; each further
                // filter is added only when its value is set.
                IQueryable<StockDocs> queryable = dBContext.StockDocs.AsNoTracking().Where(
                    (StockDocs x) => x.StockDocDetails.Any((StockDocDetails y) => y.ProductId == productId));

                if (warehouseId > 0)
                {
                    queryable = queryable.Where((StockDocs x) => x.WarehouseId == warehouseId);
                }

                if (Session.Current.CompanyId > 0)
                {
                    queryable = queryable.Where((StockDocs x) => x.CompanyId == Session.Current.CompanyId);
                }

                if (Session.Current.BranchId > 0)
                {
                    queryable = queryable.Where((StockDocs x) => x.BranchId == Session.Current.BranchId);
                }

                if (dateTime.HasValue)
                {
                    // The from-date is inclusive here, which complements the strict < of the
                    // opening-balance query, so no document is counted in both.
                    queryable = queryable.Where((StockDocs x) => x.DocDate >= dateTime.Value);
                }

                if (dateTime2.HasValue)
                {
                    queryable = queryable.Where((StockDocs x) => x.DocDate <= dateTime2.Value);
                }

                string txtLiveSearch = filterBar.TxtLiveSearch.Text.Trim();

                List<long> InputStockOpTypes = new List<long>();
                List<long> OutputStockFlowTypes = new List<long>();

                // Live search keeps a document if its number as text contains the typed text, or
                // its StockOpTypeId is an INPUT operation type whose display name contains it, or
                // its StockFlowTypeId is an OUTPUT flow type whose display name contains it. The
                // matching ids are worked out in memory from the enum items and then passed into
                // the query as lists.
                if (!string.IsNullOrEmpty(txtLiveSearch))
                {
                    InputStockOpTypes = AppEnumHelper.GetEnumItems<AppEnums.StockOpType>().Where(
                        (EnumItem<AppEnums.StockOpType> x) => x.Inventory == AppEnums.InventoryEnum.INPUT &&
                        (AppEnumHelper.GetName<AppEnums.StockOpType>((long)x.EnumVal) ?? string.Empty).Contains(txtLiveSearch)).Select(
                        (EnumItem<AppEnums.StockOpType> x) => (long)x.EnumVal).ToList();

                    OutputStockFlowTypes = AppEnumHelper.GetEnumItems<AppEnums.StockFlowType>().Where(
                        (EnumItem<AppEnums.StockFlowType> x) => x.Inventory == AppEnums.InventoryEnum.OUTPUT &&
                        (AppEnumHelper.GetName<AppEnums.StockFlowType>((long)x.EnumVal) ?? string.Empty).Contains(txtLiveSearch)).Select(
                        (EnumItem<AppEnums.StockFlowType> x) => (long)x.EnumVal).ToList();

                    queryable = queryable.Where(
                        (StockDocs x) => x.DocNo.ToString().Contains(txtLiveSearch) || InputStockOpTypes.Contains(x.StockOpTypeId) || OutputStockFlowTypes.Contains(x.StockFlowTypeId));
                }

                // One row per product line of each kept document, combining document fields with
                // line quantities and both unit names. Sorting by date and then number fixes the
                // order in which the running balance is accumulated.
                var list = await queryable.SelectMany(
                    (StockDocs x) => x.StockDocDetails.Where((StockDocDetails y) => y.ProductId == productId).Select(
                    (StockDocDetails y) => new
                    {
                        DocDate = x.DocDate,
                        DocNo = x.DocNo,
                        StockOpTypeId = x.StockOpTypeId,
                        StockFlowTypeId = x.StockFlowTypeId,
                        MeasureUnit = y.Unit.Name,
                        InputQuantity = y.InputQuantity,
                        OutputQuantity = y.OutputQuantity,
                        MainMeasureUnit = y.Product.Unit.Name,
                        CalculatedInputQuantity = y.CalculatedInputQuantity,
                        CalculatedOutputQuantity = y.CalculatedOutputQuantity
                    })).OrderBy((x) => x.DocDate).ThenBy((x) => x.DocNo).ToListAsync(cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                if (!base.IsDisposed)
                {
                    // Columns are keyed by shared string items, and the rows below set values by
                    // the same keys, so both places must stay in step. The five decimal columns
                    // receive raw input and output, calculated input and output, and the balance.
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add(MySharedStringItems.BJ(), typeof(int));
                    dataTable.Columns.Add(MySharedStringItems.aMV(), typeof(string));
                    dataTable.Columns.Add(MySharedStringItems.iA(), typeof(string));
                    dataTable.Columns.Add(MySharedStringItems.art(), typeof(string));
                    dataTable.Columns.Add(MySharedStringItems.arU(), typeof(string));
                    dataTable.Columns.Add(MySharedStringItems.ark(), typeof(string));
                    dataTable.Columns.Add(MySharedStringItems.BB(), typeof(decimal));
                    dataTable.Columns.Add(MySharedStringItems.Bb(), typeof(decimal));
                    dataTable.Columns.Add(MySharedStringItems.arW(), typeof(string));
                    dataTable.Columns.Add(MySharedStringItems.aT(), typeof(decimal));
                    dataTable.Columns.Add(MySharedStringItems.at(), typeof(decimal));
                    dataTable.Columns.Add(MySharedStringItems.ZK(), typeof(decimal));

                    int sortNo = 1;
                    // Starting from the opening balance makes each row's balance include all
                    // earlier movements.
                    decimal runningBalance = num;

                    var firstTransaction = list.FirstOrDefault();

                    // With a from-date, a row numbered 0 shows the from-date, the opening balance
                    // and the units of the first listed line, with zero quantities so the later
                    // column totals are unchanged.
                    if (dateTime.HasValue)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        dataRow[MySharedStringItems.BJ()] = 0;
                        dataRow[MySharedStringItems.aMV()] = (dateTime.HasValue ? DateTimeHelper.ToPersianDate(dateTime) : MySharedStringItems.BK());
                        dataRow[MySharedStringItems.iA()] = MySharedStringItems.BK();
                        dataRow[MySharedStringItems.art()] = MySharedStringItems.avZ();
                        dataRow[MySharedStringItems.arU()] = MySharedStringItems.BK();
                        dataRow[MySharedStringItems.ark()] = (firstTransaction?.MeasureUnit ?? MySharedStringItems.BK());
                        dataRow[MySharedStringItems.BB()] = 0m;
                        dataRow[MySharedStringItems.Bb()] = 0m;
                        dataRow[MySharedStringItems.arW()] = (firstTransaction?.MainMeasureUnit ?? MySharedStringItems.BK());
                        dataRow[MySharedStringItems.aT()] = 0m;
                        dataRow[MySharedStringItems.at()] = 0m;
                        dataRow[MySharedStringItems.ZK()] = num;
                        dataTable.Rows.Add(dataRow);
                        sortNo = 1;
                    }
                     
                    foreach (var item in list)
                    {
                        // The balance uses the calculated quantities, not the raw ones. Example:
                        // opening 6, a line of 5 in gives 11, then a line of 3 out gives 8.
                        runningBalance += item.CalculatedInputQuantity - item.CalculatedOutputQuantity;

                        DataRow dataRow2 = dataTable.NewRow();
                        dataRow2[MySharedStringItems.BJ()] = sortNo++;
                        dataRow2[MySharedStringItems.aMV()] = DateTimeHelper.ToPersianDate(item.DocDate);
                        dataRow2[MySharedStringItems.iA()] = item.DocNo.ToString();

                        dataRow2[MySharedStringItems.art()] = AppEnumHelper.GetName<AppEnums.StockFlowType>(item.StockFlowTypeId);
                        dataRow2[MySharedStringItems.arU()] = AppEnumHelper.GetName<AppEnums.StockOpType>(item.StockOpTypeId);

                        dataRow2[MySharedStringItems.ark()] = item.MeasureUnit;
                        dataRow2[MySharedStringItems.BB()] = item.InputQuantity;
                        dataRow2[MySharedStringItems.Bb()] = item.OutputQuantity;

                        dataRow2[MySharedStringItems.arW()] = item.MainMeasureUnit;
                        dataRow2[MySharedStringItems.aT()] = item.CalculatedInputQuantity;
                        dataRow2[MySharedStringItems.at()] = item.CalculatedOutputQuantity;

                        dataRow2[MySharedStringItems.ZK()] = runningBalance;

                        dataTable.Rows.Add(dataRow2);
                    }
                    
                    // The table is shown before the columns are configured and restored from
                    // settings, so those calls act on the grid's new columns.
                    DisplayReport(dataTable);

                    cancellationToken.ThrowIfCancellationRequested();

                    ConfigureColumns(dgvReport);
                    ApplyColumnsSelectionFromSettings(dgvReport);

                    // Period text covers four cases: both dates, from-date only, to-date only, or
                    // a default when neither parsed.
                    string str = MySharedStringItems.Y();

                    if (dateTime.HasValue && dateTime2.HasValue)
                    {
                        str = MySharedStringItems.aXv() + DateTimeHelper.ToPersianDate(dateTime) + MySharedStringItems.aIE() + DateTimeHelper.ToPersianDate(dateTime2);
                    }
                    else if (dateTime.HasValue)
                    {
                        str = MySharedStringItems.aXv() + DateTimeHelper.ToPersianDate(dateTime);
                    }
                    else if (dateTime2.HasValue)
                    {
                        str = MySharedStringItems.aXW() + DateTimeHelper.ToPersianDate(dateTime2);
                    }

                    // Totals are summed over the table's calculated columns; the opening row adds
                    // 0 to each.
                    decimal sumInput = dataTable.AsEnumerable().Sum((DataRow x) => x.Field<decimal>(MySharedStringItems.aT()));
                    decimal sumOutput = dataTable.AsEnumerable().Sum((DataRow x) => x.Field<decimal>(MySharedStringItems.at()));

                    // The row count is list.Count, which leaves out the opening row; the last
                    // figure is the final running balance, which equals the opening balance when
                    // no lines matched.
                    lblReportSummary.Text = $"{MySharedStringItems.bol()}{productTitle}{MySharedStringItems.Z()}{str}{MySharedStringItems.gt()}{MySharedStringItems.aAE()}{list.Count}{MySharedStringItems.bnL()}" +
                        $"{MySharedStringItems.bnl()}{num.ToString(MySharedStringItems.fF())}{MySharedStringItems.gt()}" +
                        $"{MySharedStringItems.boM()}{sumInput.ToString(MySharedStringItems.fF())}{MySharedStringItems.gt()}" +
                        $"{MySharedStringItems.bom()}{sumOutput.ToString(MySharedStringItems.fF())}{MySharedStringItems.gt()}" +
                        $"{MySharedStringItems.boN()}{runningBalance.ToString(MySharedStringItems.fF())}";

                    lblReportSummary.Visible = true;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // A superseded or cancelled load ends silently through the empty handler above;
                // other failures are logged and, if the form still exists, shown with the
                // exception message.
                AppLogger.LogError(ex, MySharedStringItems.bon());

                if (!base.IsDisposed)
                {
                    _ = CustomMessageBox.Show(MySharedStringItems.boO() + ex.Message, MySharedStringItems.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                // Cursor and grid are restored after success, cancellation or error, unless the
                // form is already disposed.
                if (!base.IsDisposed)
                {
                    Cursor = Cursors.Default;
                    dgvReport.Enabled = true;
                }
            }
        }
    }
}
