using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// سند انبار (رسید / حواله): header (number, date, warehouse, operation type, description) and
    /// lines (product, unit, quantity, price). Saved and deleted through IStockDocService. None of the
    /// first-commit pieces fits this program (see notes/stkdoc-to-lead.md), so the form is built here.
    /// </summary>
    public partial class FrmStockDoc : BaseForm
    {
        private readonly long _id;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IStockDocService _stockDocService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        private readonly long _stockFlowTypeId;
        private bool _isNew;
        private readonly bool _isReadOnly;
        private long _savedId;

        private ToolStrip toolStrip = null!;
        private ToolStripButton btnSave = null!;
        private ToolStripButton btnDelete = null!;
        private TableLayoutPanel pnlHeader = null!;
        private TextBox txtDocNo = null!;
        private MaskedTextBox txtDocDate = null!;
        private ComboBox cmbWarehouse = null!;
        private ComboBox cmbStockOpType = null!;
        private TextBox txtDescription = null!;
        private DataGridView dgvLines = null!;
        private DataGridViewComboBoxColumn colProduct = null!;
        private DataGridViewComboBoxColumn colUnit = null!;
        private DataGridViewTextBoxColumn colQuantity = null!;
        private DataGridViewTextBoxColumn colPrice = null!;

        public FrmStockDoc(long id, IDbContextFactory<DBContext> dbContextFactory, IStockDocService stockDocService,
            IReportService reportService, ICustomFieldsService customFieldsService, long stockFlowTypeId, bool isNew, bool isReadOnly)
        {
            _id = id;
            _savedId = id;
            _dbContextFactory = dbContextFactory;
            _stockDocService = stockDocService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _stockFlowTypeId = stockFlowTypeId;
            _isNew = isNew || id <= 0;
            _isReadOnly = isReadOnly;

            InitializeComponent();
            Text = AppEnumHelper.GetName<StockFlowType>(_stockFlowTypeId) + " - سند انبار";
            btnSave.Enabled = !_isReadOnly;
            btnDelete.Enabled = !_isReadOnly && !_isNew;
            dgvLines.ReadOnly = _isReadOnly;
            Load += (_, _) => _ = EventHandlerExtensions.RunSafe(LoadFormAsync, "بارگذاری سند انبار");
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip { Dock = DockStyle.Top, RightToLeft = RightToLeft.Yes };
            btnSave = new ToolStripButton("ذخیره");
            btnDelete = new ToolStripButton("حذف");
            toolStrip.Items.AddRange(new ToolStripItem[] { btnSave, btnDelete });
            btnSave.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SaveAsync, "ذخیره سند انبار");
            btnDelete.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(DeleteAsync, "حذف سند انبار");

            pnlHeader = new TableLayoutPanel { Dock = DockStyle.Top, Height = 90, ColumnCount = 4, RowCount = 3, RightToLeft = RightToLeft.Yes };
            txtDocNo = new TextBox { Dock = DockStyle.Fill };
            txtDocDate = new MaskedTextBox { Dock = DockStyle.Fill, Mask = "0000/00/00" };
            cmbWarehouse = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbStockOpType = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            txtDescription = new TextBox { Dock = DockStyle.Fill };
            pnlHeader.Controls.Add(new Label { Text = "شماره سند", AutoSize = true }, 0, 0);
            pnlHeader.Controls.Add(txtDocNo, 1, 0);
            pnlHeader.Controls.Add(new Label { Text = "تاریخ", AutoSize = true }, 2, 0);
            pnlHeader.Controls.Add(txtDocDate, 3, 0);
            pnlHeader.Controls.Add(new Label { Text = "انبار", AutoSize = true }, 0, 1);
            pnlHeader.Controls.Add(cmbWarehouse, 1, 1);
            pnlHeader.Controls.Add(new Label { Text = "نوع عملیات", AutoSize = true }, 2, 1);
            pnlHeader.Controls.Add(cmbStockOpType, 3, 1);
            pnlHeader.Controls.Add(new Label { Text = "شرح", AutoSize = true }, 0, 2);
            pnlHeader.Controls.Add(txtDescription, 1, 2);
            pnlHeader.SetColumnSpan(txtDescription, 3);

            dgvLines = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, RightToLeft = RightToLeft.Yes };
            colProduct = new DataGridViewComboBoxColumn { Name = "colProduct", HeaderText = "کالا", DisplayMember = "Name", ValueMember = "Id", Width = 250 };
            colUnit = new DataGridViewComboBoxColumn { Name = "colUnit", HeaderText = "واحد", DisplayMember = "Name", ValueMember = "Id" };
            colQuantity = new DataGridViewTextBoxColumn { Name = "colQuantity", HeaderText = "مقدار" };
            colPrice = new DataGridViewTextBoxColumn { Name = "colPrice", HeaderText = "فی" };
            dgvLines.Columns.AddRange(new DataGridViewColumn[] { colProduct, colUnit, colQuantity, colPrice });
            dgvLines.CellValueChanged += DgvLines_CellValueChanged;
            dgvLines.DataError += (_, e) => e.ThrowException = false;

            Controls.Add(dgvLines);
            Controls.Add(pnlHeader);
            Controls.Add(toolStrip);
            ClientSize = new System.Drawing.Size(800, 500);
            Name = "FrmStockDoc";
            RightToLeft = RightToLeft.Yes;
        }

        private sealed class LookupItem
        {
            public long Id { get; set; }
            public string Name { get; set; } = string.Empty;
            public long UnitId { get; set; }
        }

        private List<LookupItem> _products = new();

        private async Task LoadFormAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var warehouses = await db.Warehouses.AsNoTracking().Where(w => w.IsActive && w.CompanyId == Session.Current.CompanyId)
                .Select(w => new LookupItem { Id = w.Id, Name = w.Name }).ToListAsync();
            _products = await db.Products.AsNoTracking().Where(p => p.IsActive)
                .Select(p => new LookupItem { Id = p.Id, Name = p.Name, UnitId = p.UnitId }).ToListAsync();
            var units = await db.Units.AsNoTracking().Select(u => new LookupItem { Id = u.Id, Name = u.Name }).ToListAsync();

            cmbWarehouse.DisplayMember = nameof(LookupItem.Name);
            cmbWarehouse.ValueMember = nameof(LookupItem.Id);
            cmbWarehouse.DataSource = warehouses;
            cmbStockOpType.DisplayMember = "Name";
            cmbStockOpType.ValueMember = "Id";
            cmbStockOpType.DataSource = AppEnumHelper.GetStockOpTypesByFlow((StockFlowType)_stockFlowTypeId);
            colProduct.DataSource = _products;
            colUnit.DataSource = units;

            if (_isNew)
            {
                txtDocDate.Text = DateTimeHelper.ToPersianDate(DateTime.Now);
                return;
            }

            var doc = await db.StockDocs.AsNoTracking().Include(d => d.StockDocDetails).FirstOrDefaultAsync(d => d.Id == _id);
            if (doc == null)
            {
                CustomMessageBox.Show("سند انبار یافت نشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            txtDocNo.Text = doc.DocNo;
            txtDocDate.Text = DateTimeHelper.ToPersianDate(doc.DocDate);
            cmbWarehouse.SelectedValue = doc.WarehouseId;
            cmbStockOpType.SelectedValue = doc.StockOpTypeId;
            txtDescription.Text = doc.Description;
            var isIn = doc.StockFlowTypeId == (long)StockFlowType.IN;
            foreach (var d in doc.StockDocDetails.OrderBy(x => x.SortIndex))
                dgvLines.Rows.Add(d.ProductId, d.UnitId, isIn ? d.InputQuantity : d.OutputQuantity, d.UnitCostPrice ?? 0);
            if (doc.IsAutoIssued)
            {
                btnSave.Enabled = false;
                btnDelete.Enabled = false;
            }
        }

        /// <summary>A chosen product puts its main unit on the line.</summary>
        private void DgvLines_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != colProduct.Index) return;
            var row = dgvLines.Rows[e.RowIndex];
            var product = _products.FirstOrDefault(p => Equals(p.Id, row.Cells[colProduct.Index].Value));
            if (product != null)
                row.Cells[colUnit.Index].Value = product.UnitId;
        }

        private static decimal ToDecimal(object? value)
            => decimal.TryParse(Convert.ToString(value), out var d) ? d : 0m;

        private async Task SaveAsync()
        {
            if (_isReadOnly) return;
            dgvLines.EndEdit();
            if (!DateTimeHelper.TryParsePersianDateToGregorian(txtDocDate.Text, out var docDate))
            {
                CustomMessageBox.Show("تاریخ سند معتبر نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var isIn = _stockFlowTypeId == (long)StockFlowType.IN;
            var doc = new StockDocs
            {
                Id = _isNew ? 0 : _savedId,
                DocNo = string.IsNullOrWhiteSpace(txtDocNo.Text) ? null : txtDocNo.Text.Trim(),
                DocDate = docDate,
                WarehouseId = cmbWarehouse.SelectedValue is long w ? w : 0,
                StockOpTypeId = cmbStockOpType.SelectedValue is long op ? op : 0,
                StockFlowTypeId = _stockFlowTypeId,
                Description = txtDescription.Text
            };

            var sortIndex = 0;
            foreach (DataGridViewRow row in dgvLines.Rows)
            {
                if (row.IsNewRow || row.Cells[colProduct.Index].Value is not long productId) continue;
                var unitId = row.Cells[colUnit.Index].Value is long u ? u : 0;
                var quantity = ToDecimal(row.Cells[colQuantity.Index].Value);
                var price = ToDecimal(row.Cells[colPrice.Index].Value);
                if (quantity <= 0) continue;

                var units = await _stockDocService.GetProductUnitsAsync(productId, 0);
                var unit = units.FirstOrDefault(x => x.UnitId == unitId) ?? units.FirstOrDefault();
                if (unit == null) continue;
                var rate = unit.ConversionRate == 0 ? 1 : unit.ConversionRate;
                doc.StockDocDetails.Add(new StockDocDetails
                {
                    SortIndex = ++sortIndex,
                    ProductId = productId,
                    UnitId = unit.UnitId,
                    MainUnitId = units[0].UnitId,
                    Quantity = quantity,
                    CalculatedQuantity = quantity * rate,
                    IsInput = isIn,
                    IsOutput = !isIn,
                    InputQuantity = isIn ? quantity : 0,
                    CalculatedInputQuantity = isIn ? quantity * rate : 0,
                    InputConversionRate = isIn ? rate : 0,
                    OutputQuantity = isIn ? 0 : quantity,
                    CalculatedOutputQuantity = isIn ? 0 : quantity * rate,
                    OutputConversionRate = isIn ? 0 : rate,
                    UnitCostPrice = price,
                    MainUnitCostPrice = price / rate,
                    TotalCostPrice = price * quantity,
                    UnitValue = unit.UnitName,
                    NameProduct = _products.FirstOrDefault(p => p.Id == productId)?.Name
                });
            }
            doc.TotalCostPrice = doc.StockDocDetails.Sum(d => d.TotalCostPrice ?? 0);

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var (success, stockDocId, message) = await _stockDocService.SaveStockAsync(context, doc, !_isNew);
            if (!success)
            {
                CustomMessageBox.Show(message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _savedId = stockDocId;
            _isNew = false;
            btnDelete.Enabled = true;
            txtDocNo.Text = await context.StockDocs.Where(d => d.Id == stockDocId).Select(d => d.DocNo).FirstOrDefaultAsync();
            CustomMessageBox.Show("سند انبار ذخیره شد.", "ذخیره", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private async Task DeleteAsync()
        {
            if (_isReadOnly || _isNew || _savedId <= 0) return;
            if (CustomMessageBox.Show("سند انبار حذف شود؟", "حذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var (success, message) = await _stockDocService.DeleteStockDocAsync(context, _savedId, false);
            if (!success)
            {
                CustomMessageBox.Show(string.IsNullOrEmpty(message) ? "سند قابل حذف نیست." : message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Close();
        }
    }
}
