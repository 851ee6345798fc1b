/*
 * Sets up the stock document form once its window handle exists and handles the header pickers,
 * the detail grid and the document's save and delete. Grid rows (StockDetailViewModel in
 * _stockDocDetailBindingList) and document lines (_stockDoc.StockDocDetails) are separate objects.
 * FillCalculatedValues, which every line change ends with, rebuilds the line collection from the
 * grid in grid order. Async handlers are started through EventHandlerExtensions.RunSafe with a
 * caption, and their task is discarded. The warehouse, operation type and unit pickers all use
 * PickAsync, a context menu that is awaited until it closes.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.acc.AccountigSelector;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.stk
{
    /// <summary>
    /// Members FrmStockDoc.cs and its Designer call and no other built piece defines: the form's start
    /// (grid, permissions, mode, custom fields, toolbar), the designer's button handlers, the grid
    /// handlers, line picking and the save and delete of the document through IStockDocService.
    /// </summary>
    public partial class FrmStockDoc
    {
        /// <summary>
        /// Set on the first handle creation. A form's handle can be created more than once, and
        /// without this flag the setup would run again and every toolbar handler would be attached
        /// a second time, so each click would fire twice.
        /// </summary>
        private bool _prepared;

        protected override void OnHandleCreated(EventArgs e)
        {
            // The setup runs before base.OnHandleCreated, so subscribers to HandleCreated already
            // see the formatted grid and the controls set for the mode.
            if (!_prepared)
            {
                _prepared = true;
                ReFormatGrid();
                ApplyPermissions();
                SetControlsByMode();
                ApplyCustomFieldsToControls();
                MainToolbar.BtnAdd.Click += (s, x) => OnAddNew();
                MainToolbar.BtnEdit.Click += (s, x) => OnEdit();
                MainToolbar.BtnSave.Click += saveButton_Click;
                MainToolbar.BtnDelete.Click += deleteButton_Click;
                MainToolbar.BtnExit.Click += cancelButton_Click;
                // Both exports use the form's Text as the title, and the Excel export also uses it
                // as the file name.
                MainToolbar.BtnToExcel.Click += (s, x) => ExcelExportHelper.ExportToExcel(dgvStockDocDetail, Text + ".xlsx", Text);
                MainToolbar.BtnToPDF.Click += (s, x) => QuestPdfExportHelper.ExportToPdf(dgvStockDocDetail, Text, true);
            }
            base.OnHandleCreated(e);
        }

        #region Designer handlers

        /// <summary>
        /// The handlers do not await RunSafe; the form title is passed to it as the caption.
        /// </summary>
        private void saveButton_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(SaveDocumentAsync, Text);
        private void cancelButton_Click(object? sender, EventArgs e) => Close();
        private void deleteButton_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(DeleteDocumentAsync, Text);
        /// <summary>
        /// previousRecordLocalButton, button7 and editSubListMenuItem all open the product picker,
        /// while nextRecordLocalButton removes the current line.
        /// </summary>
        private void previousRecordLocalButton_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(PickProductsAsync, StockDocTexts.L_Title_Object);
        private void nextRecordLocalButton_Click(object? sender, EventArgs e) => DeleteCurrentLine();
        private void button7_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(PickProductsAsync, StockDocTexts.L_Title_Object);
        private void editSubListMenuItem_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(PickProductsAsync, StockDocTexts.L_Title_Object);
        private void button3_Click(object? sender, EventArgs e) => TxtDescription.Focus();
        /// <summary>
        /// button4, button5 and button6 only reapply the custom fields to the controls.
        /// </summary>
        private void button4_Click(object? sender, EventArgs e) => ApplyCustomFieldsToControls();
        private void button5_Click(object? sender, EventArgs e) => ApplyCustomFieldsToControls();
        private void button6_Click(object? sender, EventArgs e) => ApplyCustomFieldsToControls();
        /// <summary>
        /// The current text of MTxtStockDocDate is passed as the starting value, and the chosen
        /// date is written back into the same box.
        /// </summary>
        private void invoiceDateButton_Click(object? sender, EventArgs e) =>
            FrmPersianDatePicker.ShowDatePicker(MTxtStockDocDate, date => MTxtStockDocDate.Text = date, this, true, 10, MTxtStockDocDate.Text);
        private void button1_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(PickWarehouseAsync, Text);
        private void button2_Click(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(PickStockOpTypeAsync, Text);

        /// <summary>The person of the document, from the float account picker.</summary>
        private void customersButton_Click(object? sender, EventArgs e)
        {
            using var selector = new FrmFloatAccountSelector(_dbContextFactory);
            // If the dialog is cancelled or id 0 is chosen, the person fields are left unchanged.
            if (selector.ShowDialog(this) != DialogResult.OK || selector.SelectedId == 0)
                return;
            // Storing the id in oldPersonId makes the next FindPersonAsync (for example on Leave)
            // see no change and skip the query.
            oldPersonId = selector.SelectedId;
            TxtPersonId.Text = selector.SelectedId.ToString();
            TxtPersonName.Text = selector.SelectedTitle;
        }

        private void Code_KeyPress(object? sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Marking the key handled stops the text box from processing Enter any further.
                e.Handled = true;
                _ = EventHandlerExtensions.RunSafe(FindPersonAsync, Text);
            }
        }

        /// <summary>
        /// Both Enter and leaving the box run the lookup. The oldPersonId check keeps the second of
        /// these from querying again.
        /// </summary>
        private void Code_Leave(object? sender, EventArgs e) => _ = EventHandlerExtensions.RunSafe(FindPersonAsync, Text);

        /// <summary>The person whose float account id is typed in TxtPersonId (as ResetUIAsync shows it).</summary>
        private async Task FindPersonAsync()
        {
            // Text that is not numeric, or the same id as the last lookup, returns without a
            // query. Example: typing 15 and pressing Enter queries and sets oldPersonId to 15;
            // leaving the box then sees 15 == 15 and stops.
            if (!long.TryParse(TxtPersonId.Text, out var id) || id == oldPersonId)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var person = await context.FloatAccounts.AsNoTracking().FirstOrDefaultAsync(f => f.Id == id);
            // When no account matches, the name is cleared and oldPersonId becomes 0, so entering
            // the same id again queries again. The typed id itself is left in the box.
            oldPersonId = person?.Id ?? 0;
            TxtPersonName.Text = person?.Name ?? string.Empty;
        }

        private async Task PickWarehouseAsync()
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // Only active warehouses of the session's company are offered, in Id order.
            var warehouses = await context.Warehouses.AsNoTracking()
                .Where(w => w.IsActive && w.CompanyId == Session.Current.CompanyId)
                .OrderBy(w => w.Id)
                .Select(w => new { w.Id, w.Name })
                .ToListAsync();
            var picked = await PickAsync(Button8, warehouses.Select(w => (w.Id, w.Name)));
            if (picked == null)
                return;
            // A warehouse is what enables adding lines, so the row buttons are re-evaluated after
            // the title is shown.
            _warehouseId = picked.Value;
            TextBox1.Text = await GetWarehouseTitleByWarehouseIdAsync(_warehouseId);
            await FillBtnAddRowBtnDeleteRowAsync();
        }

        private async Task PickStockOpTypeAsync()
        {
            // Which operation types are offered depends on the document's flow type in
            // _stockFlowTypeIdTemp.
            var opTypes = AppEnumHelper.GetStockOpTypesByFlow((StockFlowType)_stockFlowTypeIdTemp);
            var picked = await PickAsync(Button9, opTypes.Select(o => ((long)o.Id, o.Name)));
            if (picked == null)
                return;
            _stockOpTypeId = picked.Value;
            // picked always comes from opTypes, so First finds a match.
            TextBox9.Text = opTypes.First(o => (long)o.Id == picked.Value).Name;
        }

        /// <summary>A menu of the given rows under the button; the chosen row's id, or null.</summary>
        private static async Task<long?> PickAsync(Control owner, IEnumerable<(long Id, string Name)> rows)
        {
            // Stays null if the menu closes without an item being clicked, for example on Escape
            // or a click elsewhere.
            long? picked = null;
            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var row in rows)
                menu.Items.Add(row.Name).Click += (s, x) => picked = row.Id;
            // Closed completes this source, which turns the modeless menu into something the
            // caller can await.
            var closed = new TaskCompletionSource<bool>();
            menu.Closed += (s, x) => closed.TrySetResult(true);
            // The menu opens directly under the owner control, at y = owner.Height.
            menu.Show(owner, new Point(0, owner.Height));
            await closed.Task;
            // Yield defers reading picked until the handlers of the current message have run, so
            // an item's Click raised after Closed is still counted.
            await Task.Yield();
            return picked;
        }

        #endregion

        #region Lines

        /// <summary>The products picker of the document's warehouse; the chosen products become lines.</summary>
        private async Task PickProductsAsync()
        {
            // A read-only document never opens the picker.
            if (_isReadOnly)
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The selector is given the document's warehouse and flow type. The context stays open
            // until the dialog has closed.
            using var selector = new FrmStockProductSelector(_dbContextFactory, _warehouseId, context, _stockFlowTypeIdTemp);
            if (await FormDialogHelper.ShowDialogAsync(selector, this) == DialogResult.OK)
                await AddSelectedProductsAsync(selector.SelectionResults);
        }

        /// <summary>Adds a line for each picked product (CreateStockDocDetail) and shows it in the grid.</summary>
        private async Task AddSelectedProductsAsync(IEnumerable<StockProductSelectionResult> selections)
        {
            // Any flow type other than IN is treated as an output.
            var isInput = _stockFlowTypeIdTemp == (long)StockFlowType.IN;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            foreach (var selection in selections)
            {
                var detail = CreateStockDocDetail(selection);
                // A rate of zero or less counts as 1, so that quantities in the main unit are
                // never zeroed.
                var rate = selection.ConversionRate > 0 ? selection.ConversionRate : 1;
                detail.IsInput = isInput;
                detail.IsOutput = !isInput;
                detail.InputConversionRate = isInput ? rate : 0;
                detail.OutputConversionRate = isInput ? 0 : rate;
                // ConvertToViewModelAsync reads the names and the flow type through these navigations;
                // the product and units go again before the save, so that only the line is inserted.
                detail.StockDoc = _stockDoc;
                detail.Product = await context.Products.AsNoTracking().FirstAsync(p => p.Id == detail.ProductId);
                detail.Unit = await context.Units.AsNoTracking().FirstAsync(u => u.Id == detail.UnitId);
                detail.MainUnit = await context.Units.AsNoTracking().FirstAsync(u => u.Id == detail.MainUnitId);
                // The row number passed in is Count + 1, the position the new row takes in the
                // grid.
                var row = await ConvertToViewModelAsync(detail, _stockDocDetailBindingList.Count + 1, _stockFlowTypeIdTemp);
                // The names are copied into the line's own fields before the navigations are
                // cleared, so the line still carries them.
                detail.NameProduct = detail.Product.Name;
                detail.UnitValue = detail.Unit.Name;
                detail.MainUnitValue = detail.MainUnit.Name;
                detail.Product = null!;
                detail.Unit = null!;
                detail.MainUnit = null!;
                // New lines have Id 0. FillCalculatedValues looks lines up only by Id > 0, so
                // without this link the line would be dropped.
                row.OriginalStockDocDetail = detail;
                _stockDoc.StockDocDetails.Add(detail);
                _stockDocDetailBindingList.Add(row);
            }
            // Sets the quantities, prices and totals of the new lines and renumbers the rows.
            _valueChanged = true;
            FillCalculatedValues();
        }

        private void DeleteCurrentLine()
        {
            // Does nothing when the document is read-only or the current grid row has no bound
            // line.
            if (_isReadOnly || dgvStockDocDetail.CurrentRow?.DataBoundItem is not StockDetailViewModel row)
                return;
            // Only the grid row is removed here; the line leaves _stockDoc.StockDocDetails when
            // FillCalculatedValues rebuilds the collection.
            _stockDocDetailBindingList.Remove(row);
            _valueChanged = true;
            FillCalculatedValues();
        }

        /// <summary>
        /// Writes each grid line back to its document line (quantities on the side of the document's flow,
        /// in the line's unit and in the main unit, prices and totals), drops the lines no longer in the
        /// grid, renumbers the rows and totals the document.
        /// </summary>
        private void FillCalculatedValues()
        {
            var isInput = _stockFlowTypeIdTemp == (long)StockFlowType.IN;
            var lines = new List<StockDocDetails>();
            var sortIndex = 0;
            foreach (var row in _stockDocDetailBindingList)
            {
                // Uses the row's link if it has one, otherwise finds a saved line (Id > 0) and
                // caches it. A row that has neither is skipped, and so its line is not kept.
                var detail = row.OriginalStockDocDetail ??= _stockDoc.StockDocDetails.FirstOrDefault(d => d.Id == row.Id && d.Id > 0);
                if (detail == null)
                    continue;
                // Example: 3 boxes at rate 12 with price 120 on an input give CalculatedQuantity
                // 36, InputQuantity 3, CalculatedInputQuantity 36, UnitCostPrice 120,
                // MainUnitCostPrice 10 and TotalCostPrice 360.
                var rate = row.ConversionRate > 0 ? row.ConversionRate : 1;
                // UnitPrice is used first, falling back to UnitCost when it is null.
                var price = row.UnitPrice ?? row.UnitCost;
                // The numbering counts only the rows that are kept, so rows and lines run from 1
                // to n without gaps.
                row.SortIndex = ++sortIndex;
                detail.SortIndex = sortIndex;
                detail.IsInput = isInput;
                detail.IsOutput = !isInput;
                detail.Quantity = row.Qty;
                detail.CalculatedQuantity = row.Qty * rate;
                detail.InputQuantity = isInput ? row.Qty : 0;
                detail.CalculatedInputQuantity = isInput ? row.Qty * rate : 0;
                detail.InputConversionRate = isInput ? rate : 0;
                detail.OutputQuantity = isInput ? 0 : row.Qty;
                detail.CalculatedOutputQuantity = isInput ? 0 : row.Qty * rate;
                detail.OutputConversionRate = isInput ? 0 : rate;
                // Cost prices are set only on inputs. An output's total uses whatever
                // UnitCostPrice the line already has, or 0.
                if (isInput)
                {
                    detail.UnitCostPrice = price;
                    detail.MainUnitCostPrice = price / rate;
                }
                detail.TotalCostPrice = row.Qty * (detail.UnitCostPrice ?? 0);
                detail.Description = row.Description;
                lines.Add(detail);
            }
            // Clearing the collection and adding the lines back makes the document's lines match
            // the grid exactly, both in order and in which lines are present.
            _stockDoc.StockDocDetails.Clear();
            foreach (var line in lines)
                _stockDoc.StockDocDetails.Add(line);
            // A null line total counts as 0.
            _stockDoc.TotalCostPrice = lines.Sum(d => d.TotalCostPrice ?? 0);
            dgvStockDocDetail.Refresh();
        }

        /// <summary>The header inputs and the save button are open in new and edit mode.</summary>
        private void EnableEditControls()
        {
            MTxtStockDocDate.ReadOnly = false;
            TxtDescription.ReadOnly = false;
            TxtPersonId.ReadOnly = false;
            Button1.Enabled = true;
            // Button3 is enabled only for a document that already exists, not a new one.
            Button3.Enabled = !_isNew;
        }

        /// <summary>Lines are added once the document has a warehouse and removed while it has lines.</summary>
        private Task FillBtnAddRowBtnDeleteRowAsync()
        {
            // This runs synchronously; the Task is returned only so the method can be awaited like
            // the other async steps.
            BtnAddRow.Enabled = !_isReadOnly && _warehouseId > 0;
            BtnDeleteRow.Enabled = !_isReadOnly && _stockDocDetailBindingList.Count > 0;
            return Task.CompletedTask;
        }

        private void OnDgvCellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            // Changes made while the form is initializing are ignored, as are changes on rows
            // outside the bound list, such as the header row at -1.
            if (_isInitializing || e.RowIndex < 0 || e.RowIndex >= _stockDocDetailBindingList.Count)
                return;
            _valueChanged = true;
            FillCalculatedValues();
        }

        /// <summary>Insert picks products, Delete removes the current line.</summary>
        private void OnDgvKeyDown(object? sender, KeyEventArgs e)
        {
            // While a cell is being edited, Insert and Delete are left to the cell editor.
            if (dgvStockDocDetail.IsCurrentCellInEditMode)
                return;
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                _ = EventHandlerExtensions.RunSafe(PickProductsAsync, StockDocTexts.L_Title_Object);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                DeleteCurrentLine();
            }
        }

        private void dgvStockDocItem_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
        {
            // The grid's own deletion is always cancelled, so the removal goes through
            // DeleteCurrentLine with its read-only check and the recalculation of the lines.
            e.Cancel = true;
            DeleteCurrentLine();
        }

        /// <summary>A right click selects the line under the pointer (for the grid's menu).</summary>
        private void dgvStockDocItem_MouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            var hit = dgvStockDocDetail.HitTest(e.X, e.Y);
            // A right click on a row that is already selected keeps the current selection as it
            // is.
            if (hit.RowIndex < 0 || dgvStockDocDetail.Rows[hit.RowIndex].Selected)
                return;
            dgvStockDocDetail.ClearSelection();
            dgvStockDocDetail.Rows[hit.RowIndex].Selected = true;
            // Making the row current is what lets the menu's actions, such as DeleteCurrentLine,
            // act on it.
            dgvStockDocDetail.CurrentCell = dgvStockDocDetail.Rows[hit.RowIndex].Cells[0];
        }

        /// <summary>The pick column offers the product's units for the line.</summary>
        private void dgvStockDocItem_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            // Reacts only to the P_Button_Icon column of a bound row, and never on a read-only
            // document.
            if (_isReadOnly || e.RowIndex < 0 || e.RowIndex >= _stockDocDetailBindingList.Count || e.ColumnIndex < 0
                || dgvStockDocDetail.Columns[e.ColumnIndex].Name != nameof(StockDetailViewModel.P_Button_Icon))
                return;
            _ = EventHandlerExtensions.RunSafe(() => PickUnitAsync(_stockDocDetailBindingList[e.RowIndex]), StockDocTexts.L_Grid_PickTitle);
        }

        private async Task PickUnitAsync(StockDetailViewModel row)
        {
            var units = await _stockDocService.GetProductUnitsAsync(row.ProductId, 0);
            var picked = await PickAsync(dgvStockDocDetail, units.Select(u => (u.UnitId, u.UnitName)));
            // When nothing is picked, picked is null, no unit matches, and the row is left as it
            // was.
            var unit = units.FirstOrDefault(u => u.UnitId == picked);
            if (unit == null)
                return;
            row.UnitId = unit.UnitId;
            row.Unit = unit.UnitName;
            // A rate of zero or less is stored as 1, as it is when lines are added.
            row.ConversionRate = unit.ConversionRate > 0 ? unit.ConversionRate : 1;
            row.Qty = row.Qty;
            // The unit is also written onto the document line, linking it first if the row had no
            // link.
            var detail = row.OriginalStockDocDetail ??= _stockDoc.StockDocDetails.FirstOrDefault(d => d.Id == row.Id && d.Id > 0);
            if (detail != null)
            {
                detail.UnitId = unit.UnitId;
                detail.UnitValue = unit.UnitName;
            }
            _valueChanged = true;
            FillCalculatedValues();
        }

        private void dgvStockDocItem_SelectionChanged(object? sender, EventArgs e)
        {
            BtnDeleteRow.Enabled = !_isReadOnly && dgvStockDocDetail.CurrentRow != null;
        }

        #endregion

        #region Save and delete

        /// <summary>Saves the document (new or edited) with its lines and closes the form.</summary>
        private async Task<bool> SaveDocumentAsync()
        {
            if (_isReadOnly)
                return false;
            // The order matters. EndEdit commits a cell that is still being edited, the header is
            // copied from the controls, and the lines and the total are recalculated, so the
            // service receives the current state of the document.
            dgvStockDocDetail.EndEdit();
            FillStockDocFromControls();
            FillCalculatedValues();
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            // The third argument is true for an existing document, which is saved as an edit
            // rather than as a new one.
            var (success, _, message) = await _stockDocService.SaveStockAsync(context, _stockDoc, !_isNew);
            if (!success)
            {
                // On failure the form stays open with its data, and the service's message is
                // shown.
                CustomMessageBox.Show(message, StockDocTexts.L_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Clears the change flag before closing with OK, so the caller can tell that a save
            // took place.
            _valueChanged = false;
            DialogResult = DialogResult.OK;
            Close();
            return true;
        }

        private async Task DeleteDocumentAsync()
        {
            // A document that has never been saved (id null or zero or less) cannot be deleted.
            if (_stockDocId == null || _stockDocId <= 0)
            {
                CustomMessageBox.Show(StockDocTexts.L_NoDataCurrent, StockDocTexts.L_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!DialogHelper.ShowQuestion(StockDocTexts.L_AskDelete, StockDocTexts.L_Warning))
                return;
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var (success, message) = await _stockDocService.DeleteStockDocAsync(context, _stockDocId.Value, false);
            if (!success)
            {
                // If the service returns no message, the fixed L_NotDeleted text is shown instead.
                CustomMessageBox.Show(string.IsNullOrEmpty(message) ? StockDocTexts.L_NotDeleted : message, StockDocTexts.L_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
