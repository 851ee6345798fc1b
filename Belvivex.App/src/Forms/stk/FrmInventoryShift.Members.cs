/*
 * Backs the inventory shift form, which moves stock from a source warehouse to a destination
 * warehouse. CreateData wires the toolbar and fills the controls: from the service for a stored
 * shift, or with a fresh header for a new one. Row edits, unit picks, product picks and deletions
 * all act on _bindingDetails, then renumber the rows and recompute totals. On save,
 * FillModelFromControls copies the controls and rows into _model, and the service persists it. The
 * _isDirty, _isClosing and _isReadOnly fields are shared by every handler and decide whether
 * edits, prompts and saves go ahead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// Members FrmInventoryShift.cs and its Designer call and no other built piece defines: the
    /// toolbar wiring and the designer's row, date and custom field handlers, loading, saving/applying
    /// through IInventoryShiftService, warehouse and product picking, and the grid handlers.
    /// </summary>
    public partial class FrmInventoryShift
    {
        /// <summary>The toolbar's buttons (the designer wires the form's own buttons).</summary>
        private void WireToolbar()
        {
            Toolbar.BtnAdd.Click += (_, _) => ShowNewShiftForm();
            Toolbar.BtnEdit.Click += (_, _) => ShowEditShiftForm();
            Toolbar.BtnToExcel.Click += (_, _) => ExcelExp();
            Toolbar.BtnToPDF.Click += (_, _) => PdfExp();
            Toolbar.BtnExit.Click += (_, _) => Close();
            // Delete runs through RunSafe and its task is discarded, so the click returns at once
            // and any failure is left to RunSafe under the given caption.
            Toolbar.BtnDelete.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(DeleteShiftAsync, "حذف حواله انتقال");
        }

        /// <summary>
        /// btnAddOwner and btnDown both open the product picker, while btnUp removes the current
        /// row.
        /// </summary>
        private void btnAddOwner_Click(object? sender, System.EventArgs e) => _ = EventHandlerExtensions.RunSafe(SelectProductsAsync, "انتخاب کالا");
        private void btnDown_Click(object? sender, System.EventArgs e) => _ = EventHandlerExtensions.RunSafe(SelectProductsAsync, "انتخاب کالا");
        private void btnUp_Click(object? sender, System.EventArgs e) => _ = EventHandlerExtensions.RunSafe(DeleteSelectedDetailsAsync, Resources.Logging.ResourcesLogic.DelDetails_Click);
        /// <summary>
        /// Each location button simply re-applies the custom field setup.
        /// </summary>
        private void btnLocation1_Click(object? sender, System.EventArgs e) => ApplyCustomFields();
        private void btnLocation2_Click(object? sender, System.EventArgs e) => ApplyCustomFields();
        private void btnLocation3_Click(object? sender, System.EventArgs e) => ApplyCustomFields();
        /// <summary>
        /// The picker opens on the date already in the box and writes the chosen date back into it.
        /// </summary>
        private void btnDate2_Click(object? sender, System.EventArgs e) =>
            FrmPersianDatePicker.ShowDatePicker(mtb_shiftDate, date => mtb_shiftDate.Text = date, this, true, 10, mtb_shiftDate.Text);

        /// <summary>New: prepares the header; otherwise loads the stored shift and its rows.</summary>
        private async Task CreateData()
        {
            // The toolbar is subscribed here, so each further call of CreateData would add a
            // second handler to every button.
            WireToolbar();
            ApplyCustomFields();
            ApplyPermissions();
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Only a form that is not new and has a positive id loads stored data; every other
            // case gets a blank header.
            if (!_isNew && _shiftId.GetValueOrDefault() > 0)
            {
                var shift = await _inventoryShiftService.LoadInventoryShiftAsync(context, _shiftId!.Value);
                LoadOrderEntityToModel(shift);
                var rows = await _inventoryShiftService.GetInventoryShiftDetailViewModelsAsync(context, shift);
                // The service's rows are added to _bindingDetails on the UI thread, after
                // LoadOrderDetails has run.
                await LoadOrderDetails();
                this.InvokeSafe(() =>
                {
                    foreach (var row in rows) _bindingDetails.Add(row);
                    // When the warehouse navigation was not loaded, its id is shown in place of
                    // the name.
                    txt_sourcewarehouse.Text = shift.SourceWarehouse?.Name ?? shift.SourceWarehouseId.ToString();
                    txt_destinationwarehouse.Text = shift.DestinationWarehouse?.Name ?? shift.DestinationWarehouseId.ToString();
                    textBox4.Text = shift.InsertedBy?.ToString() ?? string.Empty;
                    textBox5.Text = DateTimeHelper.ToPersianDate(shift.InsertServerDateTime);
                    textBox6.Text = DateTimeHelper.ToPersianDate(shift.UpdateServerDateTime);
                });
            }
            else
            {
                // The two zeros ask the service for a header not tied to any existing document or
                // warehouse.
                await _inventoryShiftService.FillInventoryShiftHeaderAsync(_model, context, 0, 0);
            }
            // Both branches end here, so the header controls always show whatever _model holds
            // after loading or after the header fill.
            this.InvokeSafe(() =>
            {
                txt_shiftnum.Text = _model.DocNo ?? string.Empty;
                mtb_shiftDate.Text = DateTimeHelper.ToPersianDate(_model.DocDate);
                textBox1.Text = _model.Description ?? string.Empty;
                txtcf1.Text = _model.CustomField1 ?? string.Empty;
                txtcf2.Text = _model.CustomField2 ?? string.Empty;
                txtcf3.Text = _model.CustomField3 ?? string.Empty;
                ConfigureFormSettings();
                UpdateFormTitle();
            });
            await LoadDetailsToGrid();
        }

        /// <summary>Nothing to fill: the shift form's choices (warehouses, units) are picked through menus.</summary>
        private void SetupComboBoxes()
        {
        }

        /// <summary>Column widths and the read-only state of every column but quantity and description.</summary>
        private void InitializeGridColumns()
        {
            foreach (DataGridViewColumn column in dgv_Details.Columns)
            {
                // Only Quantity and Description stay editable, and only when the form is not
                // read-only. In read-only mode every column is locked.
                column.ReadOnly = _isReadOnly ||
                    (column.Name != Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Quantity &&
                     column.Name != Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Description);
            }
        }

        /// <summary>
        /// Renumbers rows 1..n in list order. After deleting the second of three rows, the former
        /// third row becomes 2.
        /// </summary>
        private void UpdateDetailsIndices()
        {
            for (int i = 0; i < _bindingDetails.Count; i++) _bindingDetails[i].SortIndex = i + 1;
            // ResetBindings(false) redraws the changed values without rebuilding the column
            // schema.
            ClientsBindingSource.ResetBindings(false);
        }

        private void CalculateInvoiceTotals()
        {
            foreach (var row in _bindingDetails) row.RefreshCalculatedValues();
            dgv_Details.UpdateTotals();
        }

        /// <summary>
        /// Conversion errors from bad cell input are suppressed, so no exception dialog appears and
        /// the cell keeps its previous value.
        /// </summary>
        private void dgv_Details_DataError(object? sender, DataGridViewDataErrorEventArgs e) => e.ThrowException = false;

        private void dgv_Details_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
        {
            if (_isReadOnly) e.Cancel = true;
        }

        private void Dgv_Details_SelectionChanged(object? sender, System.EventArgs e)
        {
            DelDetails.Enabled = !_isReadOnly && dgv_Details.CurrentRow != null;
        }

        private void Dgv_Details_DataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgv_Details.UpdateTotals();
        }

        private void Dgv_Details_KeyDown(object? sender, KeyEventArgs e)
        {
            // The key is ignored while a cell is in edit mode, so Delete still erases text inside
            // the cell being edited.
            if (e.KeyCode == Keys.Delete && !dgv_Details.IsCurrentCellInEditMode)
            {
                _ = EventHandlerExtensions.RunSafe(DeleteSelectedDetailsAsync, Resources.Logging.ResourcesLogic.DelDetails_Click);
                e.Handled = true;
            }
        }

        private Task OnDetailCellValueChangedAsync(DataGridViewCellEventArgs e)
        {
            // Header clicks (row -1) and grid rows with no matching entry in _bindingDetails are
            // ignored.
            if (e.RowIndex < 0 || e.RowIndex >= _bindingDetails.Count || _isReadOnly) return Task.CompletedTask;
            _isDirty = true;
            _bindingDetails[e.RowIndex].RefreshCalculatedValues();
            dgv_Details.UpdateTotals();
            return Task.CompletedTask;
        }

        /// <summary>A click on the unit column offers the product's units.</summary>
        private async Task OnDetailCellClickAsync(DataGridViewCellEventArgs e)
        {
            // Only a click on a real cell of the Unit column goes on. A product with no units gets
            // no menu.
            if (_isReadOnly || e.RowIndex < 0 || e.RowIndex >= _bindingDetails.Count || e.ColumnIndex < 0) return;
            if (dgv_Details.Columns[e.ColumnIndex].Name != Resources.Generated.ResourcesLogic.DataGridViewTextBoxColumn.Unit) return;
            var detail = _bindingDetails[e.RowIndex];
            var units = await _inventoryShiftService.GetProductUnitsAsync(detail.ProductId, 0);
            if (units.Count == 0) return;
            // The menu is disposed only after ShowMenuAsync returns, which happens once the menu
            // has closed.
            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var unit in units)
            {
                var item = menu.Items.Add(unit.UnitName);
                item.Click += (_, _) =>
                {
                    // The chosen unit and its conversion rate replace the row's unit, and totals
                    // are recomputed from the new factor.
                    detail.UnitId = unit.UnitId;
                    detail.UnitName = unit.UnitName;
                    detail.SetConversionFactor(unit.ConversionRate);
                    _isDirty = true;
                    ClientsBindingSource.ResetBindings(false);
                    CalculateInvoiceTotals();
                };
            }
            await ShowMenuAsync(menu, dgv_Details, dgv_Details.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Location);
        }

        /// <summary>
        /// Turns a context menu into an awaitable. The task completes when the menu's Closed event
        /// fires, and TrySetResult tolerates that event firing more than once.
        /// </summary>
        private static async Task ShowMenuAsync(ContextMenuStrip menu, Control owner, System.Drawing.Point at)
        {
            var tcs = new TaskCompletionSource<bool>();
            menu.Closed += (_, _) => tcs.TrySetResult(true);
            menu.Show(owner, at);
            await tcs.Task;
            // The yield gives the message loop a turn before the caller goes on to dispose the
            // menu.
            await Task.Yield();
        }

        private Task SelectSourceWarehouseAsync() => SelectWarehouseAsync(true);

        private Task SelectDestinationWarehouseAsync() => SelectWarehouseAsync(false);

        private async Task SelectWarehouseAsync(bool source)
        {
            if (_isReadOnly) return;
            List<Warehouses> warehouses;
            // The warehouse list is read fully and untracked, and the context is disposed before
            // the menu is shown, so no database connection stays open while the user chooses.
            await using (var db = await _dbContextFactory.CreateDbContextAsync())
            {
                long companyId = Session.Current.CompanyId;
                warehouses = await db.Warehouses.AsNoTracking().Where(w => w.CompanyId == companyId).OrderBy(w => w.Id).ToListAsync();
            }
            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var warehouse in warehouses)
            {
                // Each entry reads "Id:Name", so a warehouse with id 3 named Main appears as
                // "3:Main".
                var item = menu.Items.Add($"{warehouse.Id}:{warehouse.Name}");
                item.Click += (_, _) =>
                {
                    if (source)
                    {
                        _model.SourceWarehouseId = warehouse.Id;
                        txt_sourcewarehouse.Text = warehouse.Name;
                        // A source warehouse must be chosen before products can be picked, because
                        // the picker reads that warehouse's stock. Choosing one also enables
                        // button1 and btn_settings.
                        button1.Enabled = btn_settings.Enabled = true;
                    }
                    else
                    {
                        _model.DestinationWarehouseId = warehouse.Id;
                        txt_destinationwarehouse.Text = warehouse.Name;
                    }
                    _isDirty = true;
                };
            }
            var button = source ? btn_sourcewarehouse : btn_destinationwarehouse;
            // The menu opens just below the pressed warehouse button.
            await ShowMenuAsync(menu, button, new System.Drawing.Point(0, button.Height));
        }

        /// <summary>Product picker of the shift: stock of the source warehouse; chosen products are added as rows.</summary>
        private async Task SelectProductsAsync()
        {
            if (_isReadOnly) return;
            // An id of zero or less means no source warehouse has been chosen, so the product
            // picker is refused with an error.
            if (_model.SourceWarehouseId <= 0)
            {
                DialogHelper.ShowError("انبار مبدا انتخاب نشده است.", Resources.ResourcesLogic.Error);
                return;
            }
            // The context stays open for the whole dialog because the selector is built on it.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            using var selector = new FrmInvShiftProductSelector(_model.SourceWarehouseId, context);
            if (await FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK) return;
            foreach (var res in selector.SelectionResults)
            {
                var row = new InventoryShiftDetailViewModel
                {
                    ProductId = res.ProductId,
                    ProductName = res.ProductName,
                    UnitId = res.UnitId,
                    UnitName = res.UnitName,
                    MainUnitId = res.MainUnitId,
                    StockQuantity = res.StockQuantity,
                    UnitCost = res.UnitCost,
                    Quantity = res.Quantity,
                    OriginalShiftDetail = new InventoryShiftDetails()
                };
                row.SetConversionFactor(res.ConversionRate);
                _bindingDetails.Add(row);
            }
            _isDirty = true;
            UpdateDetailsIndices();
            CalculateInvoiceTotals();
        }

        private async Task DeleteSelectedDetailsAsync()
        {
            if (_isReadOnly || dgv_Details.CurrentRow == null) return;
            // The grid row index is used directly as the list index, which relies on the grid
            // showing _bindingDetails in list order.
            int index = dgv_Details.CurrentRow.Index;
            if (index < 0 || index >= _bindingDetails.Count) return;
            _bindingDetails.RemoveAt(index);
            _isDirty = true;
            UpdateDetailsIndices();
            CalculateInvoiceTotals();
            await Task.CompletedTask;
        }

        private void FillModelFromControls()
        {
            // An unparsable date leaves the previous DocDate in place rather than clearing it.
            if (mtb_shiftDate.Text.TryParsePersianDateToGregorian(out var date)) _model.DocDate = date;
            _model.Description = textBox1.Text;
            _model.CustomField1 = txtcf1.Text;
            _model.CustomField2 = txtcf2.Text;
            _model.CustomField3 = txtcf3.Text;
            // The detail collection is rebuilt in grid order. Rows deleted from the grid are
            // simply not added back.
            _model.InventoryShiftDetails.Clear();
            int sort = 1;
            foreach (var row in _bindingDetails)
            {
                // Loaded rows reuse their stored entity, so edits update it and do not create a
                // duplicate.
                var detail = row.OriginalShiftDetail ?? new InventoryShiftDetails();
                detail.SortIndex = sort++;
                detail.ProductId = row.ProductId;
                detail.UnitId = row.UnitId;
                detail.MainUnitId = row.MainUnitId;
                detail.Quantity = row.Quantity;
                detail.CalculatedQuantity = row.CalculatedQuantity;
                detail.MainUnitCostPrice = row.UnitCost;
                detail.TotalCostPrice = row.Amount;
                detail.Description = row.Description;
                _model.InventoryShiftDetails.Add(detail);
            }
        }

        /// <summary>Saves the shift; the service moves the stock from the source to the destination warehouse.</summary>
        private async Task<bool> SaveAsync()
        {
            if (_isReadOnly) return false;
            FillModelFromControls();
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // An existing id marks this save as an update of a stored shift; otherwise it is a new
            // insert.
            var (success, id, message) = await _inventoryShiftService.ProcessInventoryShiftAsync(context, _model, _model.Id > 0);
            if (!success)
            {
                DialogHelper.ShowError(message, Resources.ResourcesLogic.Error);
                return false;
            }
            // The returned id is kept, so a later Apply updates this shift instead of inserting
            // another.
            _model.Id = id;
            _isDirty = false;
            return true;
        }

        private async Task SaveAndCloseAsync()
        {
            if (await SaveAsync())
            {
                // _isClosing is set before Close, so CancelAndClose skips its unsaved-changes
                // question.
                _isClosing = true;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>Apply saves the open (already stored) shift again so its stock movement follows the edited rows.</summary>
        private async Task ApplyAsync()
        {
            // After a successful save the shift number box is refreshed from the model's DocNo.
            if (await SaveAsync()) txt_shiftnum.Text = _model.DocNo ?? string.Empty;
        }

        private void CancelAndClose()
        {
            // The question appears only when there are unsaved edits and no close is already under
            // way. Answering no keeps the form open.
            if (_isDirty && !_isClosing && !DialogHelper.ShowQuestion("تغییرات ذخیره نشده است. بسته شود؟", Resources.ResourcesLogic.Question)) return;
            _isClosing = true;
            Close();
        }

        private async Task DeleteShiftAsync()
        {
            // A shift that has never been saved has nothing to delete.
            if (_model.Id <= 0) return;
            if (!DialogHelper.ShowQuestion("حذف حواله انتقال؟", Resources.ResourcesLogic.Question)) return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The form closes only when the service reports that the delete succeeded.
            if (await _inventoryShiftService.DeleteInventoryShiftAsync(context, _model.Id)) Close();
        }
    }
}
