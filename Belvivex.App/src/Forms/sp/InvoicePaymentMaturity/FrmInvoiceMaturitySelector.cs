/*
 * Lists the stored maturity calculations of one invoice and opens the calculator dialog on a
 * chosen or a new calculation. Every query is limited to the invoice id given to the constructor,
 * and each action opens its own short-lived database context from the factory.
 * LoadCalculationsAsync fills the grid on Load and on Refresh. OpenCalculatorAsync loads the
 * invoice, its settlements and, if asked, one stored calculation, shows the calculator modally,
 * then calls LoadCalculationsAsync so that saved changes appear. Grid rows are InvoiceMaturityRow
 * objects, and the current row's Id drives both Edit and double-click.
 */
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity;

/// <summary>
/// محاسبات سررسید یک فاکتور: فهرست محاسبات ذخیره شده، محاسبه جدید و باز کردن محاسبه انتخاب شده
/// </summary>
public class FrmInvoiceMaturitySelector : BaseForm
{
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly IReportService _reportService;
    private readonly long _invoiceId;

    private BaseToolbar toolbar;
    private DataGridViewTotals dgvCalculations;

    public FrmInvoiceMaturitySelector(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService, long invoiceId)
    {
        _dbContextFactory = dbContextFactory;
        _reportService = reportService;
        _invoiceId = invoiceId;

        InitializeComponent();

        // Handlers are attached only after InitializeComponent, because the toolbar and the grid
        // are created there and are null before it.
        toolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenCalculatorAsync(null), "FrmInvoiceMaturitySelector.New");
        // With no current row SelectedCalculationId is null, so Edit then starts a new
        // calculation, just as Add does.
        toolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenCalculatorAsync(SelectedCalculationId), "FrmInvoiceMaturitySelector.Edit");
        toolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(LoadCalculationsAsync, "FrmInvoiceMaturitySelector.Refresh");
        toolbar.ExitClicked += (s, e) => Close();
        dgvCalculations.CellDoubleClick += (s, e) =>
        {
            // A double-click on the header row gives RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
                EventHandlerExtensions.RunSafe(() => OpenCalculatorAsync(SelectedCalculationId), "FrmInvoiceMaturitySelector.Open");
        };
        Load += (s, e) => EventHandlerExtensions.RunSafe(LoadCalculationsAsync, "FrmInvoiceMaturitySelector.Load");
    }

    /// <summary>
    /// Null when no row is current or the current row is not bound to an InvoiceMaturityRow.
    /// </summary>
    private long? SelectedCalculationId => (dgvCalculations.CurrentRow?.DataBoundItem as InvoiceMaturityRow)?.Id;

    private async Task LoadCalculationsAsync()
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        // Read-only and newest first by DocDate; the projection fetches only the fields the grid
        // shows.
        var rows = await db.InvoiceMaturityCalculations
            .AsNoTracking()
            .Where(c => c.InvoiceId == _invoiceId)
            .OrderByDescending(c => c.DocDate)
            .Select(c => new InvoiceMaturityRow
            {
                Id = c.Id,
                DocDate = c.DocDate,
                TotalAmount = c.TotalAmount,
                MaturityDays = c.MaturityDays,
                MaturityDate = c.MaturityDate,
                IsActive = c.IsActive
            })
            .ToListAsync();
        foreach (var row in rows)
        {
            row.Fdate = DateTimeHelper.ToPersianDate(row.DocDate);
            // A calculation without a MaturityDate shows an empty cell instead of a converted
            // date.
            row.FMaturityDate = row.MaturityDate.HasValue ? DateTimeHelper.ToPersianDate(row.MaturityDate.Value) : string.Empty;
        }
        // Skips binding if the form was closed while the query was awaited.
        if (!IsDisposed)
            dgvCalculations.DataSource = rows;
    }

    /// <summary>
    /// Opens the calculator on the invoice and its settlements; with a calculation id the stored
    /// calculation is shown, without one a new calculation starts. The list reloads afterwards.
    /// </summary>
    private async Task OpenCalculatorAsync(long? calculationId)
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        var invoice = await db.Invoices.AsNoTracking().FirstOrDefaultAsync(i => i.Id == _invoiceId);
        if (invoice == null)
        {
            CustomMessageBox.Show("فاکتور مورد نظر یافت نشد");
            return;
        }
        var settlements = await db.InvoiceSettlements.AsNoTracking().Where(s => s.InvoiceId == _invoiceId).ToListAsync();
        InvoiceMaturityCalculations? existing = null;
        // If the id matches no row, existing stays null and the calculator gets the same input as
        // for a new calculation.
        if (calculationId.HasValue)
            existing = await db.InvoiceMaturityCalculations.AsNoTracking().FirstOrDefaultAsync(c => c.Id == calculationId.Value);

        // The using block disposes the modal dialog after it closes, and the list is then reloaded
        // whatever the dialog did.
        using (var calculator = new FrmInvoiceMaturityCalculator(_dbContextFactory, invoice, settlements, existing, false))
            calculator.ShowDialog(this);
        await LoadCalculationsAsync();
    }

    /// <summary>
    /// AutoGenerateColumns is off, so only these five columns appear, and nameof keeps each
    /// DataPropertyName in step with the row property. The grid is added before the toolbar so that
    /// the Fill grid takes the space left below the Top toolbar.
    /// </summary>
    private void InitializeComponent()
    {
        toolbar = new BaseToolbar();
        dgvCalculations = new DataGridViewTotals();
        ((System.ComponentModel.ISupportInitialize)dgvCalculations).BeginInit();
        SuspendLayout();
        toolbar.Dock = DockStyle.Top;
        toolbar.Name = "toolbar";
        dgvCalculations.Dock = DockStyle.Fill;
        dgvCalculations.Name = "dgvCalculations";
        dgvCalculations.ReadOnly = true;
        dgvCalculations.AllowUserToAddRows = false;
        dgvCalculations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvCalculations.MultiSelect = false;
        dgvCalculations.AutoGenerateColumns = false;
        dgvCalculations.RightToLeft = RightToLeft.Yes;
        dgvCalculations.Columns.AddRange(
            new DataGridViewTextBoxColumn { Name = nameof(InvoiceMaturityRow.Fdate), DataPropertyName = nameof(InvoiceMaturityRow.Fdate), HeaderText = "تاریخ محاسبه", Width = 100 },
            new DataGridViewTextBoxColumn { Name = nameof(InvoiceMaturityRow.TotalAmount), DataPropertyName = nameof(InvoiceMaturityRow.TotalAmount), HeaderText = "مبلغ", Width = 120, DefaultCellStyle = new DataGridViewCellStyle { Format = "N0" } },
            new DataGridViewTextBoxColumn { Name = nameof(InvoiceMaturityRow.MaturityDays), DataPropertyName = nameof(InvoiceMaturityRow.MaturityDays), HeaderText = "روز سررسید", Width = 80 },
            new DataGridViewTextBoxColumn { Name = nameof(InvoiceMaturityRow.FMaturityDate), DataPropertyName = nameof(InvoiceMaturityRow.FMaturityDate), HeaderText = "تاریخ سررسید", Width = 100 },
            new DataGridViewCheckBoxColumn { Name = nameof(InvoiceMaturityRow.IsActive), DataPropertyName = nameof(InvoiceMaturityRow.IsActive), HeaderText = "فعال", Width = 50 });
        ClientSize = new Size(700, 400);
        Controls.Add(dgvCalculations);
        Controls.Add(toolbar);
        Name = "FrmInvoiceMaturitySelector";
        RightToLeft = RightToLeft.Yes;
        Text = "محاسبات سررسید فاکتور";
        ((System.ComponentModel.ISupportInitialize)dgvCalculations).EndInit();
        ResumeLayout(false);
    }
}

/// <summary>
/// One stored maturity calculation of an invoice.
/// </summary>
public class InvoiceMaturityRow
{
    public long Id { get; set; }
    public DateTime DocDate { get; set; }
    /// <summary>
    /// Fdate and FMaturityDate are display text set by LoadCalculationsAsync after the query; they
    /// are not read from the database.
    /// </summary>
    public string? Fdate { get; set; }
    public decimal TotalAmount { get; set; }
    public int MaturityDays { get; set; }
    public DateTime? MaturityDate { get; set; }
    public string? FMaturityDate { get; set; }
    public bool IsActive { get; set; }
}
