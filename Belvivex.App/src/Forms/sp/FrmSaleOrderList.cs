/*
 * Lists the sale orders of the session's company and fiscal year in a read-only grid with summed
 * money columns, and opens, adds or deletes orders from the toolbar or by a double click. The
 * constructor builds the controls, then the grid columns, then wires the handlers. Every data load
 * goes through QueryOrdersAsync and LoadDataAsync. The static RefreshData delegate is the shared
 * state: it is set while this list is open and cleared when it closes. Each order form opened from
 * here invokes it when that form closes, so the list reloads after edits.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// لیست سفارشات فروش: نمایش، افزودن، ویرایش، مشاهده و حذف سفارش‌ها
/// </summary>
public class FrmSaleOrderList : BaseForm
{
    /// <summary>
    /// Set by the open list so other forms (an order saved or turned into an invoice) can ask it
    /// to reload; null while no list is open.
    /// </summary>
    public static Action? RefreshData;

    /// <summary>
    /// Each query creates and disposes its own short-lived context from this factory, so no entity
    /// state is kept between loads.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IReportService _reportService;
    private readonly ICustomFieldsService _customFieldsService;

    private BaseToolbar baseToolbar;
    private DataGridViewTotals DGV;

    public FrmSaleOrderList(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService, ICustomFieldsService customFieldsService)
    {
        _dbContextFactory = dbContextFactory;
        _reportService = reportService;
        _customFieldsService = customFieldsService;

        InitializeComponent();
        // SetupDataGridView has to run after InitializeComponent, because DGV is created there.
        SetupDataGridView();

        baseToolbar.AddClicked += (s, e) => OpenOrder(null, isNew: true, isReadOnly: false);
        baseToolbar.EditClicked += (s, e) => OpenSelected(isReadOnly: false);
        baseToolbar.ViewClicked += (s, e) => OpenSelected(isReadOnly: true);
        // Delete and refresh are async, so they go through RunSafe with a label naming the action.
        baseToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(DeleteSelectedAsync, "FrmSaleOrderList.Delete");
        baseToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(LoadDataAsync, "FrmSaleOrderList.Refresh");
        baseToolbar.ExitClicked += (s, e) => Close();
        // RowIndex is -1 for a header double click, which is ignored.
        DGV.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) OpenSelected(isReadOnly: false); };

        // Assigning replaces any earlier list's delegate, so only the most recently created list
        // receives refresh requests.
        RefreshData = () => EventHandlerExtensions.RunSafe(LoadDataAsync, "FrmSaleOrderList.RefreshData");
        // Clearing the delegate on close means order forms that close later invoke nothing instead
        // of reloading a closed form.
        FormClosed += (s, e) => RefreshData = null;
        Load += (s, e) => EventHandlerExtensions.RunSafe(LoadDataAsync, "FrmSaleOrderList.Load");
    }

    /// <summary>
    /// Orders of the session's company and fiscal year, newest first.
    /// </summary>
    internal async Task<List<SaleOrderListRow>> QueryOrdersAsync()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        // HasInvoice is computed in the database through Any. PersonFloatAccountName is null when
        // the order has no account. Sorting by date and then by Id, both descending, puts the
        // higher Id first when two orders share a date.
        var rows = await context.Orders
            .AsNoTracking()
            .Where(o => o.CompanyId == Session.Current.CompanyId && o.FiscalYearId == Session.Current.FiscalYearId)
            .OrderByDescending(o => o.DocDate)
            .ThenByDescending(o => o.Id)
            .Select(o => new SaleOrderListRow
            {
                Id = o.Id,
                DocNo = o.DocNo,
                DocDate = o.DocDate,
                PersonFloatAccountName = o.PersonFloatAccount != null ? o.PersonFloatAccount.Name : null,
                Amount = o.Amount,
                DiscountAmount = o.DiscountAmount,
                TaxAmount = o.TaxAmount,
                TotalAmount = o.TotalAmount,
                HasInvoice = o.Invoices.Any(),
                Description = o.Description
            })
            .ToListAsync();

        // Numbers are assigned after sorting, so RowNumber is the 1-based display position and the
        // newest order is 1. Fdate is the Persian-calendar text of DocDate that the date column
        // shows.
        long rowNumber = 1;
        foreach (var row in rows)
        {
            row.RowNumber = rowNumber++;
            row.Fdate = DateTimeHelper.ToPersianDate(row.DocDate);
        }
        return rows;
    }

    private async Task LoadDataAsync()
    {
        var rows = await QueryOrdersAsync();
        // The form can be closed while the query is awaited; in that case binding to the disposed
        // grid is skipped.
        if (IsDisposed) return;
        DGV.DataSource = rows;
    }

    /// <summary>
    /// Reads the bound row object rather than a cell, so it works although the Id column is hidden;
    /// it is null when no row is current.
    /// </summary>
    private long? SelectedOrderId => (DGV.CurrentRow?.DataBoundItem as SaleOrderListRow)?.Id;

    private void OpenSelected(bool isReadOnly)
    {
        if (SelectedOrderId is not long id)
        {
            CustomMessageBox.Show("لطفا یک سفارش را از لیست انتخاب نمایید.");
            return;
        }
        OpenOrder(id, isNew: false, isReadOnly: isReadOnly);
    }

    private void OpenOrder(long? orderId, bool isNew, bool isReadOnly)
    {
        var form = FormFactory.CreateSaleOrderForm(orderId, isNew, isReadOnly);
        // RefreshData is read when the order form closes rather than captured now, so nothing
        // happens if this list was closed first.
        form.FormClosed += (s, e) => RefreshData?.Invoke();
        form.Show();
    }

    private async Task DeleteSelectedAsync()
    {
        if (SelectedOrderId is not long id)
        {
            CustomMessageBox.Show("لطفا یک سفارش را از لیست انتخاب نمایید.");
            return;
        }
        if (CustomMessageBox.Show("آیا از حذف سفارش انتخاب شده اطمینان دارید؟", "حذف سفارش", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        var service = Program.ServiceProvider.GetRequiredService<ISaleOrderService>();
        // The grid reloads only when the service reports success.
        if (await service.DeleteSaleOrderAsync(id))
            await LoadDataAsync();
    }

    private void SetupDataGridView()
    {
        // Columns are built by hand so only the listed properties appear. The names given to
        // ColumnsToSum are the same property names the columns are given.
        DGV.AutoGenerateColumns = false;
        DGV.AllowUserToAddRows = false;
        DGV.ReadOnly = true;
        DGV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DGV.MultiSelect = false;
        DGV.ShowTotals = true;
        DGV.ColumnsToSum.AddRange(new[] { nameof(SaleOrderListRow.Amount), nameof(SaleOrderListRow.DiscountAmount), nameof(SaleOrderListRow.TaxAmount), nameof(SaleOrderListRow.TotalAmount) });

        // N0 shows money with thousands separators and no decimals, e.g. 1250000 as 1,250,000.
        var currencyStyle = new DataGridViewCellStyle { Format = "N0", Alignment = DataGridViewContentAlignment.MiddleLeft };
        DGV.Columns.AddRange(
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.RowNumber), "ردیف", 45),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.DocNo), "شماره سفارش", 90),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.Fdate), "تاریخ", 90),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.PersonFloatAccountName), "مشتری", 220),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.Amount), "مبلغ", 110, style: currencyStyle),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.DiscountAmount), "تخفیف", 100, style: currencyStyle),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.TaxAmount), "مالیات", 100, style: currencyStyle),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.TotalAmount), "جمع کل", 110, style: currencyStyle),
            new DataGridViewCheckBoxColumn { Name = nameof(SaleOrderListRow.HasInvoice), DataPropertyName = nameof(SaleOrderListRow.HasInvoice), HeaderText = "فاکتور شده", Width = 70, ReadOnly = true },
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.Description), "توضیحات", 200),
            FrmSaleInvoiceList.CreateColumn(nameof(SaleOrderListRow.Id), "شناسه", 50, visible: false));
    }

    private void InitializeComponent()
    {
        baseToolbar = new BaseToolbar();
        DGV = new DataGridViewTotals();
        ((System.ComponentModel.ISupportInitialize)DGV).BeginInit();
        SuspendLayout();
        baseToolbar.Dock = DockStyle.Top;
        baseToolbar.Name = "baseToolbar";
        DGV.Dock = DockStyle.Fill;
        DGV.Name = "DGV";
        DGV.RightToLeft = RightToLeft.Yes;
        ClientSize = new Size(1000, 600);
        Controls.Add(DGV);
        Controls.Add(baseToolbar);
        Name = "FrmSaleOrderList";
        RightToLeft = RightToLeft.Yes;
        Text = "لیست سفارشات فروش";
        ((System.ComponentModel.ISupportInitialize)DGV).EndInit();
        ResumeLayout(false);
    }
}

/// <summary>
/// One order row of the sale order list.
/// </summary>
public class SaleOrderListRow
{
    public long Id { get; set; }
    public long RowNumber { get; set; }
    public string? DocNo { get; set; }
    public DateTime DocDate { get; set; }
    public string? Fdate { get; set; }
    public string? PersonFloatAccountName { get; set; }
    public decimal Amount { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal TotalAmount { get; set; }
    public bool HasInvoice { get; set; }
    public string? Description { get; set; }
}
