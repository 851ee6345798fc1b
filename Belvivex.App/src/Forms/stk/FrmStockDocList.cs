/*
 * The constructor sets the default filters: the session's fiscal year as the date range, and the
 * flow type passed in. LoadDataAsync reads the filter controls afresh on every call and binds the
 * resulting rows to the grid. Each toolbar action runs through EventHandlerExtensions.RunSafe.
 * Document forms come from FormFactory.CreateStockDocForm, and the list reloads after each such
 * form closes, after a delete and after costing.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// List of stock documents (receipts or issues, chosen by flow type) of the session's company
    /// and fiscal year in a Persian date range. From here a document is added, opened, edited or
    /// deleted; the costing run (cost prices and accounting documents) and the rebuild of the
    /// warehouse balances are started here too. Every change reloads the list.
    /// </summary>
    public class FrmStockDocList : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IStockDocService _stockDocService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        private readonly IStockCostingAndAccountingService _stockCostingAndAccountingService;
        /// <summary>
        /// Starts as the constructor value but is overwritten from the combo box at every load, so
        /// the combo box decides which documents are listed and which form type is opened.
        /// </summary>
        private long _stockFlowTypeId;

        private System.ComponentModel.IContainer? components = null;
        private ToolStrip toolStrip = null!;
        private ToolStripButton btnNew = null!;
        private ToolStripButton btnView = null!;
        private ToolStripButton btnEdit = null!;
        private ToolStripButton btnDelete = null!;
        private ToolStripButton btnRefresh = null!;
        private ToolStripButton btnCosting = null!;
        private ToolStripButton btnRebuildInventory = null!;
        private Panel pnlFilter = null!;
        private Label lblFlowType = null!;
        private ComboBox cmbFlowType = null!;
        private Label lblFromDate = null!;
        private MaskedTextBox txtFromDate = null!;
        private Label lblToDate = null!;
        private MaskedTextBox txtToDate = null!;
        private Label lblSearch = null!;
        private TextBox txtSearch = null!;
        private DataGridView dgvList = null!;

        public FrmStockDocList(
            IDbContextFactory<DBContext> dbContextFactory,
            IStockDocService stockDocService,
            IReportService reportService,
            ICustomFieldsService customFieldsService,
            IStockCostingAndAccountingService stockCostingAndAccountingService,
            long stockFlowTypeId)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _stockDocService = stockDocService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _stockCostingAndAccountingService = stockCostingAndAccountingService;
            _stockFlowTypeId = stockFlowTypeId;

            // By default the range covers the whole fiscal year of the session.
            txtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            txtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            // The items are added as IN first and OUT second. LoadDataAsync depends on that order,
            // because it reads index 1 as OUT.
            cmbFlowType.Items.AddRange(new object[] { AppEnumHelper.GetName(StockFlowType.IN), AppEnumHelper.GetName(StockFlowType.OUT) });
            // Any flow type other than OUT selects IN. Setting the index raises
            // SelectedIndexChanged, but its handler checks IsHandleCreated, so no load runs before
            // the form exists.
            cmbFlowType.SelectedIndex = _stockFlowTypeId == (long)StockFlowType.OUT ? 1 : 0;
        }

        /// <summary>
        /// One row of the list.
        /// </summary>
        public class StockDocListItem
        {
            public long Id { get; set; }
            public string DocNo { get; set; } = string.Empty;
            public string DocDate { get; set; } = string.Empty;
            public string WarehouseName { get; set; } = string.Empty;
            public string StockOpType { get; set; } = string.Empty;
            public string PersonName { get; set; } = string.Empty;
            public decimal TotalCostPrice { get; set; }
            public bool IsAutoIssued { get; set; }
            public string Description { get; set; } = string.Empty;
        }

        private void FrmStockDocList_Load(object? sender, EventArgs e)
        {
            // The first load happens when the form is shown.
            EventHandlerExtensions.RunSafe(() => LoadDataAsync());
        }

        /// <summary>
        /// Reads the documents of the chosen flow type in the date range, matching the search text
        /// in number or description.
        /// </summary>
        public async Task<List<StockDocListItem>> LoadDataAsync()
        {
            _stockFlowTypeId = cmbFlowType.SelectedIndex == 1 ? (long)StockFlowType.OUT : (long)StockFlowType.IN;
            // A from date that cannot be parsed becomes DateTime.MinValue, which removes the lower
            // bound.
            DateTime fromDate = DateTimeHelper.TryParsePersianDateToGregorian(txtFromDate.Text, out var f) ? f : DateTime.MinValue;
            // A parsed day D becomes D plus one day minus one tick, the last instant of D, so
            // documents dated at any time on D are included. A to date that cannot be parsed
            // removes the upper bound.
            DateTime toDate = DateTimeHelper.TryParsePersianDateToGregorian(txtToDate.Text, out var t) ? t.Date.AddDays(1).AddTicks(-1) : DateTime.MaxValue;
            var search = txtSearch.Text.Trim();

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var query = context.StockDocs.AsNoTracking()
                .Where(x => x.CompanyId == Session.Current.CompanyId
                         && x.FiscalYearId == Session.Current.FiscalYearId
                         && x.StockFlowTypeId == _stockFlowTypeId
                         && x.DocDate >= fromDate && x.DocDate <= toDate);
            // An empty search adds no filter; otherwise the text is matched within the document
            // number or the description.
            if (!string.IsNullOrEmpty(search))
                query = query.Where(x => x.DocNo.Contains(search) || x.Description.Contains(search));

            // The newest documents come first, and documents on the same date are ordered by
            // higher Id first. Only the listed fields are read, and the person is null when the
            // document has none.
            var rows = await query
                .OrderByDescending(x => x.DocDate).ThenByDescending(x => x.Id)
                .Select(x => new
                {
                    x.Id, x.DocNo, x.DocDate, WarehouseName = x.Warehouse.Name, x.StockOpTypeId,
                    PersonName = x.PersonFloatAccount != null ? x.PersonFloatAccount.Name : null,
                    x.TotalCostPrice, x.IsAutoIssued, x.Description
                })
                .ToListAsync();

            // Runs in memory after the query. Null text becomes empty and a null total becomes 0,
            // and the date and operation type are turned into their display texts.
            var items = rows.Select(x => new StockDocListItem
            {
                Id = x.Id,
                DocNo = x.DocNo ?? string.Empty,
                DocDate = DateTimeHelper.ToPersianDate(x.DocDate),
                WarehouseName = x.WarehouseName ?? string.Empty,
                StockOpType = AppEnumHelper.GetName<StockOpType>(x.StockOpTypeId),
                PersonName = x.PersonName ?? string.Empty,
                TotalCostPrice = x.TotalCostPrice ?? 0,
                IsAutoIssued = x.IsAutoIssued,
                Description = x.Description ?? string.Empty
            }).ToList();

            // If the form was closed while the query was running, the rows are returned without
            // being bound.
            if (!IsDisposed)
            {
                dgvList.DataSource = items;
                // The Id is kept in the row data so it can be read back from the selection, but
                // its column is hidden.
                if (dgvList.Columns.Contains(nameof(StockDocListItem.Id))) dgvList.Columns[nameof(StockDocListItem.Id)].Visible = false;
            }
            return items;
        }

        private long SelectedId()
            => dgvList.CurrentRow?.DataBoundItem is StockDocListItem item ? item.Id : 0;

        /// <summary>
        /// Opens a stock document form and reloads the list once it closes.
        /// </summary>
        private async Task OpenAndReloadAsync(Form form)
        {
            // The list reloads once the dialog closes, whatever its result.
            await FormDialogHelper.ShowDialogAsync(form, this);
            await LoadDataAsync();
        }

        private void btnNew_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateStockDocForm(0, _stockFlowTypeId, true, false)));

        private void btnView_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateStockDocForm(id, _stockFlowTypeId, false, true)));
        }

        private void btnEdit_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            EventHandlerExtensions.RunSafe(() => OpenAndReloadAsync(FormFactory.CreateStockDocForm(id, _stockFlowTypeId, false, false)));
        }

        private void btnDelete_Click(object? sender, EventArgs e)
        {
            var id = SelectedId();
            if (id <= 0) return;
            // The question is asked inside RunSafe. The list reloads after a delete attempt
            // whether or not it succeeded.
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (CustomMessageBox.Show("سند انبار انتخاب شده حذف شود؟", "حذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                var (success, message) = await _stockDocService.DeleteStockDocAsync(context, id, false);
                if (!success)
                    CustomMessageBox.Show(string.IsNullOrEmpty(message) ? "سند قابل حذف نیست." : message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                await LoadDataAsync();
            });
        }

        private void btnRefresh_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => LoadDataAsync());

        private void btnCosting_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (CustomMessageBox.Show("قیمت‌گذاری اسناد انبار و صدور سند حسابداری انجام شود؟", "قیمت‌گذاری", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // The service receives only the context and reports how many documents were priced
                // and how many accounting documents were issued. The list reloads in both
                // outcomes.
                var (success, errorMessage, pricedCount, accountingCount) = await _stockCostingAndAccountingService.RunCostingAndAccountingAsync(context);
                if (success)
                    CustomMessageBox.Show($"{pricedCount} سند قیمت‌گذاری و {accountingCount} سند حسابداری صادر شد.", "قیمت‌گذاری", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    CustomMessageBox.Show(errorMessage, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                await LoadDataAsync();
            });
        }

        private void btnRebuildInventory_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (CustomMessageBox.Show("موجودی انبارها از روی اسناد انبار بازسازی شود؟", "بازسازی موجودی", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                // No list reload follows, because the rebuild changes the warehouse balances,
                // which this list does not show.
                var (success, count, message) = await _stockDocService.RebuildInventoryAsync();
                if (success)
                    CustomMessageBox.Show($"{count} ردیف موجودی بازسازی شد.", "بازسازی موجودی", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        private void dgvList_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a data row opens it for viewing; the header row, at index -1, is
            // ignored.
            if (e.RowIndex >= 0) btnView_Click(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned by InitializeComponent, so this check normally finds
            // null.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the filter bar and the read-only grid with single full-row
        /// selection, and wires the handlers. Changing the flow type reloads the list once the
        /// handle exists, and Enter in the search box reloads it too. The controls are added as
        /// grid, filter and toolbar because docking takes the last-added control first. That places
        /// the toolbar at the top, the filter bar below it, and lets the grid fill the rest.
        /// </summary>
        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            btnNew = new ToolStripButton("جدید");
            btnView = new ToolStripButton("مشاهده");
            btnEdit = new ToolStripButton("ویرایش");
            btnDelete = new ToolStripButton("حذف");
            btnRefresh = new ToolStripButton("بروزرسانی");
            btnCosting = new ToolStripButton("قیمت‌گذاری و سند حسابداری");
            btnRebuildInventory = new ToolStripButton("بازسازی موجودی");
            pnlFilter = new Panel();
            lblFlowType = new Label();
            cmbFlowType = new ComboBox();
            lblFromDate = new Label();
            txtFromDate = new MaskedTextBox();
            lblToDate = new Label();
            txtToDate = new MaskedTextBox();
            lblSearch = new Label();
            txtSearch = new TextBox();
            dgvList = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)dgvList).BeginInit();
            SuspendLayout();

            btnNew.Name = "btnNew"; btnNew.Click += btnNew_Click;
            btnView.Name = "btnView"; btnView.Click += btnView_Click;
            btnEdit.Name = "btnEdit"; btnEdit.Click += btnEdit_Click;
            btnDelete.Name = "btnDelete"; btnDelete.Click += btnDelete_Click;
            btnRefresh.Name = "btnRefresh"; btnRefresh.Click += btnRefresh_Click;
            btnCosting.Name = "btnCosting"; btnCosting.Click += btnCosting_Click;
            btnRebuildInventory.Name = "btnRebuildInventory"; btnRebuildInventory.Click += btnRebuildInventory_Click;
            toolStrip.Items.AddRange(new ToolStripItem[] { btnNew, btnView, btnEdit, btnDelete, btnRefresh, btnCosting, btnRebuildInventory });
            toolStrip.Dock = DockStyle.Top;

            pnlFilter.Dock = DockStyle.Top;
            pnlFilter.Height = 36;
            lblFlowType.Text = "نوع سند"; lblFlowType.AutoSize = true; lblFlowType.Location = new Point(8, 10);
            cmbFlowType.DropDownStyle = ComboBoxStyle.DropDownList; cmbFlowType.Location = new Point(60, 6); cmbFlowType.Width = 110;
            lblFromDate.Text = "از تاریخ"; lblFromDate.AutoSize = true; lblFromDate.Location = new Point(180, 10);
            txtFromDate.Mask = "0000/00/00"; txtFromDate.Location = new Point(230, 6); txtFromDate.Width = 80;
            lblToDate.Text = "تا تاریخ"; lblToDate.AutoSize = true; lblToDate.Location = new Point(320, 10);
            txtToDate.Mask = "0000/00/00"; txtToDate.Location = new Point(370, 6); txtToDate.Width = 80;
            lblSearch.Text = "جستجو"; lblSearch.AutoSize = true; lblSearch.Location = new Point(460, 10);
            txtSearch.Location = new Point(510, 6); txtSearch.Width = 180;
            cmbFlowType.SelectedIndexChanged += (s, e) => { if (IsHandleCreated) btnRefresh_Click(s, e); };
            txtSearch.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) btnRefresh_Click(s, e); };
            pnlFilter.Controls.AddRange(new Control[] { lblFlowType, cmbFlowType, lblFromDate, txtFromDate, lblToDate, txtToDate, lblSearch, txtSearch });

            dgvList.Name = "dgvList";
            dgvList.Dock = DockStyle.Fill;
            dgvList.ReadOnly = true;
            dgvList.AllowUserToAddRows = false;
            dgvList.AllowUserToDeleteRows = false;
            dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvList.MultiSelect = false;
            dgvList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvList.RowHeadersVisible = false;
            dgvList.CellDoubleClick += dgvList_CellDoubleClick;

            Controls.Add(dgvList);
            Controls.Add(pnlFilter);
            Controls.Add(toolStrip);
            ClientSize = new Size(900, 520);
            Font = new Font("Tahoma", 8.25F);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmStockDocList";
            Text = "لیست اسناد انبار";
            Load += FrmStockDocList_Load;
            ((System.ComponentModel.ISupportInitialize)dgvList).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
