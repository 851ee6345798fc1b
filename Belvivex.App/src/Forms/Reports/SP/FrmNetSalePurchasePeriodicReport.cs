/*
 * Builds a twelve-row table of one Persian year's sales, purchases, their returns and the net
 * amounts. LoadReportAsync turns the selected year into a Gregorian date range, pulls every
 * invoice line in that range with its invoice date and type, then groups the lines by Persian
 * month in memory. It runs once from the constructor and again on every refresh click, and it
 * reads the year from the numeric box each time.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Reports.SP
{
    /// <summary>
    /// گزارش فروش و خرید خالص دوره‌ای: per month of one Persian year, sales less sale returns and purchases less
    /// purchase returns (invoice line totals, as the periodic sale/purchase report sums them). Opened from the sale and
    /// purchase report panel (FrmSpReportPanel).
    /// </summary>
    public partial class FrmNetSalePurchasePeriodicReport : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The year box is limited to 1300–1500 in InitializeLayout, and its default is set there
        /// too.
        /// </summary>
        private readonly NumericUpDown _year = new();
        private readonly Button _btnRefresh = new();
        private readonly DataGridView _grid = new();

        public FrmNetSalePurchasePeriodicReport(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
            InitializeLayout();
            // Loading starts only after InitializeLayout, because the load reads the year that the
            // layout sets.
            this.RunWithHiddenLoading(LoadReportAsync);
        }

        private async Task LoadReportAsync()
        {
            // The year is read once at the start, so later edits to the box do not affect a load
            // that is already running.
            int year = (int)_year.Value;
            try
            {
                // A half-open range: for year 1402 it runs from "1402/01/01" up to, but not
                // including, "1403/01/01", so each day falls into exactly one year.
                var from = DateTimeHelper.ToGregorianDate($"{year}/01/01");
                var to = DateTimeHelper.ToGregorianDate($"{year + 1}/01/01");
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // Flattened to one element per invoice line, carrying the header date and type,
                // and loaded into memory, because month grouping uses the Persian date string.
                var lines = await db.Invoices.AsNoTracking()
                    .Where(i => i.DocDate >= from && i.DocDate < to)
                    .SelectMany(i => i.InvoiceDetails, (i, d) => new { i.DocDate, i.InvoiceTypeId, d.TotalAmount })
                    .ToListAsync();
                if (IsDisposed) return;

                // The month comes from characters 5–6 of the Persian date; for example,
                // "1402/07/15" gives 7. This relies on the year/month/day shape of that string.
                var byMonth = lines
                    .GroupBy(l => int.Parse(DateTimeHelper.ToPersianDate(l.DocDate).Substring(5, 2)))
                    .ToDictionary(g => g.Key, g => g.ToList());
                _grid.Rows.Clear();
                // All twelve months get a row; a month with no lines leaves monthLines null, and
                // every sum becomes 0.
                for (int month = 1; month <= 12; month++)
                {
                    byMonth.TryGetValue(month, out var monthLines);
                    // Lines of any invoice type other than the four summed here are ignored.
                    decimal Sum(InvoiceType type) => monthLines?.Where(l => l.InvoiceTypeId == (long)type).Sum(l => l.TotalAmount) ?? 0m;
                    decimal sale = Sum(InvoiceType.Sale), saleReturn = Sum(InvoiceType.SaleReturn);
                    decimal purchase = Sum(InvoiceType.Purchase), purchaseReturn = Sum(InvoiceType.PurchaseReturn);
                    // The net values can be negative; for example, sales of 1,000 with returns of
                    // 1,200 give −200.
                    _grid.Rows.Add($"{year}/{month:00}", sale, saleReturn, sale - saleReturn, purchase, purchaseReturn, purchase - purchaseReturn);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری گزارش: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeLayout()
        {
            var top = new Panel { Dock = DockStyle.Top, Height = 40 };
            var lblYear = new Label { Text = "سال", AutoSize = true, Location = new Point(10, 12) };
            // The minimum and maximum are set before Value, because a value outside the range
            // would throw.
            _year.Minimum = 1300;
            _year.Maximum = 1500;
            // The default year is the first four characters of today's Persian date.
            _year.Value = int.Parse(DateTimeHelper.GetCurrentPersianDate().Substring(0, 4));
            _year.Location = new Point(50, 8);
            _year.Width = 80;
            _btnRefresh.Text = "نمایش";
            _btnRefresh.Location = new Point(140, 6);
            _btnRefresh.Size = new Size(90, 28);
            _btnRefresh.Click += (s, e) => EventHandlerExtensions.RunSafe(LoadReportAsync);
            top.Controls.Add(lblYear);
            top.Controls.Add(_year);
            top.Controls.Add(_btnRefresh);

            _grid.Name = "dgvReport";
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.RowHeadersVisible = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add("Period", "دوره");
            foreach (var (name, header) in new[]
                     {
                         ("Sale", "فروش"), ("SaleReturn", "برگشت از فروش"), ("NetSale", "فروش خالص"),
                         ("Purchase", "خرید"), ("PurchaseReturn", "برگشت از خرید"), ("NetPurchase", "خرید خالص")
                     })
            {
                // Only the six amount columns get the N0 format; the period column shows its text
                // as it is.
                int index = _grid.Columns.Add(name, header);
                _grid.Columns[index].DefaultCellStyle.Format = "N0";
            }

            // As in the other report forms, the fill grid is added before the top panel so the two
            // do not overlap.
            Controls.Add(_grid);
            Controls.Add(top);
            ClientSize = new Size(900, 500);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmNetSalePurchasePeriodicReport";
            Text = "گزارش فروش و خرید خالص دوره‌ای";
        }
    }
}
