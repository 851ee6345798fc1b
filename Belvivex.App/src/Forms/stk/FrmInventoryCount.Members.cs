/*
 * Builds and runs the inventory count form: its controls, the loading of a stored or new count,
 * row editing, and saving through IInventoryCountService. The rows live in _details, which the
 * grid shows through _detailsBindingSource. Each change to the rows (add, delete, unit change,
 * stock refresh) renumbers or rebinds them and recalculates the header totals. SaveAsync copies
 * the form fields and rows into _inventoryCount and hands it to the service. The flags _isLoading,
 * _isUpdatingGrid and _isReadOnly are shared by the handlers and decide when edits are refused or
 * skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using InventoryCountsModel = Belvivex.Core.Data.Models.InventoryCounts;
using InventoryCountDetailsModel = Belvivex.Core.Data.Models.InventoryCountDetails;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// Members FrmInventoryCount.cs calls and no other built piece defines: the form's controls
    /// (InitializeComponent), loading, saving and the grid handlers, all through
    /// IInventoryCountService as the count's own service does the stock work.
    /// </summary>
    public partial class FrmInventoryCount
    {
        /// <summary>
        /// The tab control is added first and the bottom panel and toolbar later, so those two dock
        /// to their edges before the tabs fill the rest. btnFinalize runs the same SaveAsync as
        /// btnSave, and btnAddDetail opens the same product picker as btnLoadProducts. The
        /// toolbar's Add and Edit buttons open separate form instances; Edit does so only for a
        /// count that has already been stored (Id above 0).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            baseToolbar = new Controls.BaseToolbar { Dock = DockStyle.Top };
            tabControl = new Controls.CustomTabControl { Dock = DockStyle.Fill };
            tabPageGeneral = new TabPage { Text = "مشخصات" };
            tabPageDetails = new TabPage { Text = "اقلام" };
            tableLayoutMain = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, AutoScroll = true };
            lblDocNo = new Label { Text = "شماره", AutoSize = true };
            txtDocNo = new TextBox { ReadOnly = true };
            lblDocDate = new Label { Text = "تاریخ", AutoSize = true };
            mtxtDocDate = new MaskedTextBox { Mask = "0000/00/00" };
            lblWarehouse = new Label { Text = "انبار", AutoSize = true };
            txtWarehouseCode = new TextBox { ReadOnly = true, Width = 60 };
            txtWarehouseName = new TextBox();
            btnSelectWarehouse = new Button { Text = "...", Width = 30 };
            lblReference = new Label { Text = "عطف", AutoSize = true };
            txtReference = new TextBox();
            lblDescription = new Label { Text = "شرح", AutoSize = true };
            txtDescription = new TextBox { Width = 300 };
            lblStatus = new Label { Text = "وضعیت", AutoSize = true };
            txtStatus = new TextBox();
            lblCreatedBy = new Label { Text = "ایجاد کننده", AutoSize = true };
            txtCreatedBy = new TextBox();
            lblCreatedDate = new Label { Text = "تاریخ ایجاد", AutoSize = true };
            txtCreatedDate = new TextBox();
            lblModifiedBy = new Label { Text = "ویرایش کننده", AutoSize = true };
            txtModifiedBy = new TextBox();
            txtModifiedDate = new TextBox();
            pnlCustomField1 = new Panel { Height = 26 };
            txtCustomField1 = new TextBox { Dock = DockStyle.Fill };
            btnCustomField1 = new Button { Dock = DockStyle.Right, Width = 90 };
            pnlCustomField2 = new Panel { Height = 26 };
            txtCustomField2 = new TextBox { Dock = DockStyle.Fill };
            btnCustomField2 = new Button { Dock = DockStyle.Right, Width = 90 };
            pnlCustomField3 = new Panel { Height = 26 };
            txtCustomField3 = new TextBox { Dock = DockStyle.Fill };
            btnCustomField3 = new Button { Dock = DockStyle.Right, Width = 90 };
            pnlCustomField1.Controls.AddRange(new Control[] { txtCustomField1, btnCustomField1 });
            pnlCustomField2.Controls.AddRange(new Control[] { txtCustomField2, btnCustomField2 });
            pnlCustomField3.Controls.AddRange(new Control[] { txtCustomField3, btnCustomField3 });

            tableLayoutMain.Controls.AddRange(new Control[]
            {
                lblDocNo, txtDocNo, lblDocDate, mtxtDocDate,
                lblWarehouse, txtWarehouseCode, txtWarehouseName, btnSelectWarehouse,
                lblReference, txtReference, lblDescription, txtDescription,
                lblStatus, txtStatus, lblCreatedBy, txtCreatedBy,
                lblCreatedDate, txtCreatedDate, lblModifiedBy, txtModifiedBy,
                txtModifiedDate, pnlCustomField1, pnlCustomField2, pnlCustomField3
            });
            tabPageGeneral.Controls.Add(tableLayoutMain);

            dgInventoryCountDetails = new Controls.DataGridViewTotals { Dock = DockStyle.Fill };
            contextMenuDetails = new ContextMenuStrip(components);
            mnuDeleteRow = new ToolStripMenuItem { Text = "حذف ردیف" };
            contextMenuDetails.Items.Add(mnuDeleteRow);
            dgInventoryCountDetails.ContextMenuStrip = contextMenuDetails;
            var detailButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            btnLoadProducts = new Button { Text = "انتخاب کالا", AutoSize = true };
            btnAddDetail = new Button { Text = "افزودن ردیف", AutoSize = true };
            btnImportDetails = new Button { Text = "بروزرسانی موجودی", AutoSize = true };
            detailButtons.Controls.AddRange(new Control[] { btnLoadProducts, btnAddDetail, btnImportDetails });
            tabPageDetails.Controls.Add(dgInventoryCountDetails);
            tabPageDetails.Controls.Add(detailButtons);
            tabControl.TabPages.Add(tabPageGeneral);
            tabControl.TabPages.Add(tabPageDetails);

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38 };
            btnSave = new Button { Text = "ذخیره", AutoSize = true };
            btnFinalize = new Button { Text = "ثبت نهایی", AutoSize = true };
            btnCancel = new Button { Text = "انصراف", AutoSize = true };
            btnPrint = new Button { Text = "چاپ", AutoSize = true, Visible = false };
            bottom.Controls.AddRange(new Control[] { btnSave, btnFinalize, btnCancel, btnPrint });

            Controls.Add(tabControl);
            Controls.Add(bottom);
            Controls.Add(baseToolbar);
            ClientSize = new System.Drawing.Size(1000, 600);
            RightToLeft = RightToLeft.Yes;
            Name = nameof(FrmInventoryCount);

            btnSave.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SaveAsync, "ذخیره شمارش موجودی");
            btnFinalize.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SaveAsync, "ذخیره شمارش موجودی");
            btnCancel.Click += (_, _) => Close();
            btnSelectWarehouse.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SelectWarehouseAsync, "انتخاب انبار");
            btnLoadProducts.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SelectProductsAsync, "انتخاب کالا");
            btnAddDetail.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(SelectProductsAsync, "انتخاب کالا");
            btnImportDetails.Click += BtnRefresh_Click;
            mnuDeleteRow.Click += (_, _) => DeleteSelectedRow();
            baseToolbar.BtnExit.Click += (_, _) => Close();
            baseToolbar.BtnAdd.Click += (_, _) => FormFactory.CreateInventoryCountForm(0, true).Show();
            baseToolbar.BtnEdit.Click += (_, _) =>
            {
                if (_inventoryCount.Id > 0) FormFactory.CreateInventoryCountForm(_inventoryCount.Id, false).Show();
            };
            baseToolbar.BtnDelete.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(DeleteAsync, "حذف شمارش موجودی");
        }

        /// <summary>New: prepares the header (document number, dates); otherwise loads the stored count.</summary>
        private async Task InitializeFormAsync()
        {
            // Set for the whole setup, and cleared in finally even when loading fails, so row
            // deletion is refused until the form is ready.
            _isLoading = true;
            try
            {
                SetupDetailsGrid();
                ApplyCustomFields();
                ApplyPermissions();
                await using var context = await _dbContextFactory.CreateDbContextAsync();
                // A null id gives 0, which, like a new form, takes the branch that prepares a new
                // header.
                if (!_isNew && _inventoryCountId.GetValueOrDefault() > 0)
                {
                    var loaded = await _inventoryCountService.LoadInventoryCountsAsync(context, _inventoryCountId!.Value);
                    CopyInventoryCount(loaded);
                    // _details is cleared and refilled rather than replaced, so the same
                    // collection instance stays in use.
                    var rows = await _inventoryCountService.GetInventoryCountsDetailViewModelsAsync(context, loaded);
                    _details.Clear();
                    foreach (var row in rows) _details.Add(row);
                    // The warehouse code box shows the warehouse id.
                    txtWarehouseCode.Text = loaded.WarehouseId.ToString();
                    txtWarehouseName.Text = loaded.Warehouse?.Name ?? string.Empty;
                    // Falls back from the creator's navigation to the InsertedBy id, and then to
                    // an empty text.
                    txtCreatedBy.Text = loaded.InsertedByNavigation?.ToString() ?? loaded.InsertedBy?.ToString() ?? string.Empty;
                    txtCreatedDate.Text = DateTimeHelper.ToPersianDate(loaded.InsertServerDateTime);
                    txtModifiedBy.Text = loaded.UpdatedBy?.ToString() ?? string.Empty;
                    txtModifiedDate.Text = DateTimeHelper.ToPersianDate(loaded.UpdateServerDateTime);
                }
                else
                {
                    // For a new count, the service fills the header of _inventoryCount for the
                    // given warehouse.
                    await _inventoryCountService.FillInventoryCountsHeaderAsync(_inventoryCount, context, _warehouseId);
                }
                // Both branches end here, so the header boxes are always filled from
                // _inventoryCount.
                txtDocNo.Text = _inventoryCount.DocNo ?? string.Empty;
                mtxtDocDate.Text = DateTimeHelper.ToPersianDate(_inventoryCount.DocDate);
                txtDescription.Text = _inventoryCount.Description ?? string.Empty;
                txtStatus.Text = _inventoryCount.RecordStatusTypeId.ToString();
                txtCustomField1.Text = _inventoryCount.CustomField1 ?? string.Empty;
                txtCustomField2.Text = _inventoryCount.CustomField2 ?? string.Empty;
                txtCustomField3.Text = _inventoryCount.CustomField3 ?? string.Empty;
                ConfigureFormMode();
                UpdateFormTitle();
            }
            finally
            {
                _isLoading = false;
            }
            // Runs after _isLoading is cleared, so the totals and grid footer reflect the loaded
            // rows.
            await RecalculateTotalsAsync();
        }

        /// <summary>
        /// btnAddDetail is null-checked; the other controls are used as they are.
        /// </summary>
        private void EnableEditing()
        {
            txtDescription.ReadOnly = false;
            txtReference.ReadOnly = false;
            mtxtDocDate.ReadOnly = false;
            btnSelectWarehouse.Enabled = true;
            btnSave.Enabled = true;
            btnLoadProducts.Enabled = true;
            if (btnAddDetail != null) btnAddDetail.Enabled = true;
            dgInventoryCountDetails.ReadOnly = false;
        }

        private void DgInventoryCountDetails_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
        {
            // Rows leave the count only while it may be edited.
            if (_isReadOnly || _isLoading) e.Cancel = true;
        }

        private void DgInventoryCountDetails_SelectionChanged(object? sender, EventArgs e)
        {
            // The delete menu item is enabled only for an editable count with a current row.
            mnuDeleteRow.Enabled = !_isReadOnly && dgInventoryCountDetails.CurrentRow != null;
        }

        private void DgInventoryCountDetails_DataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
        {
            // While this flag is set, the grid is being changed by code rather than by the user.
            _isUpdatingGrid = true;
            try
            {
                // Grid row i is paired with _details[i] by position, and the loop stops at the
                // shorter of the two.
                for (int i = 0; i < dgInventoryCountDetails.Rows.Count && i < _details.Count; i++)
                    UpdateCalculatedCells(dgInventoryCountDetails.Rows[i], _details[i]);
            }
            finally
            {
                _isUpdatingGrid = false;
            }
        }

        private void DgInventoryCountDetails_KeyDown(object? sender, KeyEventArgs e)
        {
            // The Delete key removes a row only when no cell is being edited; during a cell edit
            // it still deletes text.
            if (e.KeyCode == Keys.Delete && !dgInventoryCountDetails.IsCurrentCellInEditMode)
            {
                DeleteSelectedRow();
                e.Handled = true;
            }
        }

        private void DeleteSelectedRow()
        {
            if (_isReadOnly || dgInventoryCountDetails.CurrentRow == null) return;
            int index = dgInventoryCountDetails.CurrentRow.Index;
            // An out-of-range index, such as the grid's new-row line, is ignored.
            if (index < 0 || index >= _details.Count) return;
            _details.RemoveAt(index);
            // Rows are renumbered from 1; for example, removing the second of four rows leaves 1,
            // 2, 3.
            for (int i = 0; i < _details.Count; i++) _details[i].SortIndex = i + 1;
            // Passing false tells the grid that only values changed, not the shape of the data.
            _detailsBindingSource.ResetBindings(false);
            _ = RecalculateTotalsAsync();
        }

        /// <summary>Totals of the header follow the rows; the grid footer is redrawn.</summary>
        private Task RecalculateTotalsAsync()
        {
            // Header totals are plain sums over the rows; the method completes synchronously, so
            // callers may leave it unawaited.
            _inventoryCount.CalculatedInputAmount = _details.Sum(d => d.CalculatedInputAmount);
            _inventoryCount.CalculatedOutputAmount = _details.Sum(d => d.CalculatedOutputAmount);
            dgInventoryCountDetails.UpdateTotals();
            return Task.CompletedTask;
        }

        /// <summary>The edited description is carried to the row's stored detail.</summary>
        private Task UpdateDetailDescriptionAsync()
        {
            // Only rows that already have a stored detail get the description here; SaveAsync
            // copies it for all rows anyway.
            foreach (var detail in _details)
            {
                if (detail.OriginalInventoryCountDetail != null)
                    detail.OriginalInventoryCountDetail.Description = detail.Description;
            }
            return Task.CompletedTask;
        }

        /// <summary>Re-reads the warehouse stock for each row as the current inventory.</summary>
        private async Task RefreshDetailsAsync()
        {
            // Nothing is read without a warehouse or without rows.
            if (_warehouseId <= 0 || _details.Count == 0) return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var productIds = _details.Select(d => d.ProductId).ToList();
            // ToDictionaryAsync expects one Inventory row per product in the warehouse; a
            // duplicate ProductId throws.
            var stock = await context.Inventory.AsNoTracking()
                .Where(i => i.WarehouseId == _warehouseId && productIds.Contains(i.ProductId))
                .ToDictionaryAsync(i => i.ProductId, i => i.Quantity);
            foreach (var detail in _details)
                detail.CurrentInventory = stock.TryGetValue(detail.ProductId, out var qty) ? qty : 0;
            _detailsBindingSource.ResetBindings(false);
            await RecalculateTotalsAsync();
        }

        /// <summary>A click on the unit column offers the product's units; the chosen one is set on the row.</summary>
        private async Task HandleCellClickAsync(DataGridViewCellEventArgs e)
        {
            // Header clicks (index -1) and clicks on a read-only count are ignored.
            if (_isReadOnly || e.RowIndex < 0 || e.RowIndex >= _details.Count || e.ColumnIndex < 0) return;
            // Only the column whose name equals ela.jfo.BD() opens the menu.
            if (dgInventoryCountDetails.Columns[e.ColumnIndex].Name != ela.jfo.BD()) return;
            var detail = _details[e.RowIndex];
            var units = await _inventoryCountService.GetProductUnitsAsync(detail.ProductId, 0);
            // With no units, no menu is shown.
            if (units.Count == 0) return;
            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var unit in units)
            {
                var item = menu.Items.Add(unit.UnitName);
                // Each item captures its own row and unit, so the choice applies to the clicked
                // row even if the selection changes.
                item.Click += (_, _) => ApplyUnit(detail, unit);
            }
            // The menu is disposed by using when the method returns, so the method waits for the
            // Closed event and then yields once to the message loop before leaving.
            var tcs = new TaskCompletionSource<bool>();
            menu.Closed += (_, _) => tcs.TrySetResult(true);
            var rect = dgInventoryCountDetails.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            menu.Show(dgInventoryCountDetails, new System.Drawing.Point(rect.Left, rect.Bottom));
            await tcs.Task;
            await Task.Yield();
        }

        private async Task SelectWarehouseAsync()
        {
            if (_isReadOnly) return;
            // Only the session company's warehouses are listed, ordered by id, and the context is
            // disposed before the menu opens.
            List<Warehouses> warehouses;
            await using (var db = await _dbContextFactory.CreateDbContextAsync())
            {
                long companyId = Session.Current.CompanyId;
                warehouses = await db.Warehouses.AsNoTracking().Where(w => w.CompanyId == companyId).OrderBy(w => w.Id).ToListAsync();
            }
            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var warehouse in warehouses)
            {
                // Each menu entry shows the id, a colon, and the warehouse name.
                var item = menu.Items.Add($"{warehouse.Id}:{warehouse.Name}");
                item.Click += (_, _) =>
                {
                    // The field, the entity and both text boxes are updated together; the stock of
                    // existing rows is not re-read here.
                    _warehouseId = warehouse.Id;
                    _inventoryCount.WarehouseId = warehouse.Id;
                    txtWarehouseCode.Text = warehouse.Id.ToString();
                    txtWarehouseName.Text = warehouse.Name;
                };
            }
            var tcs = new TaskCompletionSource<bool>();
            menu.Closed += (_, _) => tcs.TrySetResult(true);
            menu.Show(btnSelectWarehouse, new System.Drawing.Point(0, btnSelectWarehouse.Height));
            await tcs.Task;
            await Task.Yield();
        }

        /// <summary>Product picker of the count: chosen products are added after the existing rows.</summary>
        private async Task SelectProductsAsync()
        {
            if (_isReadOnly) return;
            // The picker needs a warehouse, so without one an error is shown and nothing opens.
            if (_warehouseId <= 0)
            {
                DialogHelper.ShowError(ela.jfo.aIc(), ela.jfo.Fu());
                return;
            }
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The context stays open for the whole dialog, because the picker is given it and
            // disposal happens only when the method ends.
            using var selector = new FrmInvCountProductSelector(_warehouseId, context) { AllowNegativeStockQuantity = true };
            if (await FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK) return;
            _isUpdatingGrid = true;
            try
            {
                // New rows continue the numbering; with three rows present, the first added row
                // gets 4.
                var sortIndex = _details.Count + 1;
                foreach (var res in selector.SelectionResults)
                {
                    var row = new ViewModels.InventoryCountDetailViewModel
                    {
                        SortIndex = sortIndex++,
                        ProductId = res.ProductId,
                        ProductName = res.ProductName,
                        UnitId = res.UnitId,
                        UnitName = res.UnitName,
                        MainUnitId = res.MainUnitId,
                        CurrentInventory = res.CurrentInventory,
                        CountedQuantity = res.CountedQuantity,
                        UnitCost = res.UnitCost,
                        OriginalInventoryCountDetail = new InventoryCountDetailsModel()
                    };
                    // The conversion factor is set through the method after the initializer, not
                    // as a plain property.
                    row.SetConversionFactor(res.ConversionRate);
                    _details.Add(row);
                }
            }
            finally
            {
                _isUpdatingGrid = false;
            }
            await RecalculateTotalsAsync();
        }

        private void ApplyUnit(ViewModels.InventoryCountDetailViewModel detail, ViewModels.InvCountUnitItem unit)
        {
            detail.UnitId = unit.UnitId;
            detail.UnitName = unit.UnitName;
            // The unit and its conversion factor change together, then the grid is rebound and the
            // totals recomputed.
            detail.SetConversionFactor(unit.ConversionRate);
            _detailsBindingSource.ResetBindings(false);
            _ = RecalculateTotalsAsync();
        }

        /// <summary>Writes the header and rows and applies the count to stock through the service.</summary>
        private async Task SaveAsync()
        {
            // A read-only count is never saved.
            if (_isReadOnly) return;
            // An unparsable date leaves the previous DocDate in place instead of clearing it.
            if (mtxtDocDate.Text.TryParsePersianDateToGregorian(out var docDate)) _inventoryCount.DocDate = docDate;
            _inventoryCount.Description = txtDescription.Text;
            _inventoryCount.WarehouseId = _warehouseId;
            _inventoryCount.CustomField1 = txtCustomField1.Text;
            _inventoryCount.CustomField2 = txtCustomField2.Text;
            _inventoryCount.CustomField3 = txtCustomField3.Text;
            // Validation runs after the form fields are copied in, so it checks what will be
            // saved.
            if (!ValidateBeforeSave()) return;

            // The detail collection is rebuilt in grid order. A row's existing detail entity is
            // reused and updated; only rows without one get a new entity.
            _inventoryCount.InventoryCountDetails.Clear();
            int sort = 1;
            foreach (var d in _details)
            {
                var detail = d.OriginalInventoryCountDetail ?? new InventoryCountDetailsModel();
                detail.SortIndex = sort++;
                detail.ProductId = d.ProductId;
                detail.UnitId = d.UnitId;
                detail.MainUnitId = d.MainUnitId;
                detail.CurrentInventory = d.CurrentInventory;
                detail.CountedQuantity = d.CountedQuantity;
                // Quantity and CountedQuantity both receive the counted quantity.
                detail.Quantity = d.CountedQuantity;
                detail.CalculatedQuantity = d.CalculatedQuantity;
                detail.CalculatedInputQuantity = d.CalculatedInputQuantity;
                detail.CalculatedOutputQuantity = d.CalculatedOutputQuantity;
                detail.CalculatedInputAmount = d.CalculatedInputAmount;
                detail.CalculatedOutputAmount = d.CalculatedOutputAmount;
                // The row's unit cost is stored as the main-unit cost price.
                detail.MainUnitCostPrice = d.UnitCost;
                detail.Description = d.Description;
                _inventoryCount.InventoryCountDetails.Add(detail);
            }
            _inventoryCount.CalculatedInputAmount = _details.Sum(d => d.CalculatedInputAmount);
            _inventoryCount.CalculatedOutputAmount = _details.Sum(d => d.CalculatedOutputAmount);

            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // An Id above 0 marks an edit of a stored count; otherwise the service handles a new
            // one.
            bool isEdit = _inventoryCount.Id > 0;
            var (success, id) = await _inventoryCountService.ProcessInventoryCountsAsync(context, _inventoryCount, isEdit);
            // On failure the form stays open with everything the user entered.
            if (!success) return;
            _inventoryCount.Id = id;
            txtDocNo.Text = _inventoryCount.DocNo ?? string.Empty;
            // DialogResult is set to OK before closing, so a caller showing the form as a dialog
            // sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task DeleteAsync()
        {
            // A count that was never stored has nothing to delete.
            if (_inventoryCount.Id <= 0) return;
            if (!DialogHelper.ShowQuestion("حذف شمارش موجودی؟", "حذف")) return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The form closes only when the service reports success.
            if (await _inventoryCountService.DeleteInventoryCountsAsync(context, _inventoryCount.Id)) Close();
        }
    }
}
