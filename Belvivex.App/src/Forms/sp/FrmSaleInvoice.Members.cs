/*
 * Adds the sale invoice form's behaviour beyond the designer layout: it builds the controls only
 * code uses, wires the toolbar, and handles line editing, product, customer and warehouse picking,
 * and saving or deleting through the invoice service. Two collections move in step:
 * _invoice.InvoiceDetails holds the entities that get saved, and _invoiceDetails holds the view
 * models bound to dgDetail. Every line change updates both collections, sets _isModified and
 * recomputes the totals boxes. On save, the grid values are written back into the matching
 * entities before the service call. Every editing path returns early when _isReadOnly is set.
 */
using Belvivex.App.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp
{
    /// <summary>
    /// Members the main piece and the designer call that no other piece of the form defines.
    /// </summary>
    public partial class FrmSaleInvoice
    {
        /// <summary>Row copied with Ctrl+C (or before Ctrl+Delete), pasted back with Ctrl+V.</summary>
        private InvoiceDetailViewModel? _copiedDetail;

        /// <summary>
        /// The main piece uses controls the designer does not create (custom fields, totals, status,
        /// edit/new/product buttons). They are created here, after InitializeComponent, in a strip at
        /// the bottom of the second tab page, so every control the code reads exists.
        /// </summary>
        private void CreateCodeOnlyControls()
        {
            // Because of RightToLeft flow, the first control added sits at the right edge, and
            // WrapContents moves the rest to new rows when the tab page is too narrow.
            var strip = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                AutoSize = true,
                FlowDirection = FlowDirection.RightToLeft,
                WrapContents = true
            };

            // Each assignment inside the argument list creates the field control first, then
            // passes it to the panel, so the caption button and text box exist both as fields and
            // as children of the panel.
            pnlCustomFields = CustomFieldPanel(lblCustomField1 = new Button { AutoSize = true }, txtCustomField1 = new TextBox { Width = 150 });
            pnlCustomFields2 = CustomFieldPanel(lblCustomField2 = new Button { AutoSize = true }, txtCustomField2 = new TextBox { Width = 150 });
            pnlCustomFields3 = CustomFieldPanel(lblCustomField3 = new Button { AutoSize = true }, txtCustomField3 = new TextBox { Width = 150 });

            lbCode = new Label { AutoSize = true };
            lblPersonFloat = new Label { AutoSize = true };
            // DropDownList limits the status box to its listed items, so users cannot type free
            // text.
            cmbSettlementStatus = new CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            // The five total boxes are read-only because only CalculateTotalUsingAggregation
            // writes them.
            txtAmountWithoutVat = TotalBox();
            txtDeductions = TotalBox();
            txtAdditions = TotalBox();
            txtSumWithoutVat = TotalBox();
            txtAmountWithVat = TotalBox();

            btnSelectProduct = new Button { Text = "انتخاب کالا", AutoSize = true };
            btnSelectProduct.Click += btnSelectProduct_Click;
            btnNew = new Button { Text = "جدید", AutoSize = true };
            // The new and edit buttons call the same methods as the toolbar's add and edit
            // buttons, so both paths behave the same.
            btnNew.Click += (_, _) => CreateNewInvoice();
            btnEdit = new Button { Text = "ویرایش", AutoSize = true };
            btnEdit.Click += (_, _) => EditInvoice();

            // Each caption label is placed just before the control it names, so the pairs stay
            // together as the strip wraps.
            strip.Controls.AddRange(new Control[]
            {
                Caption("کد:"), lbCode, Caption("طرف حساب:"), lblPersonFloat,
                Caption("وضعیت تسویه:"), cmbSettlementStatus,
                Caption("مبلغ:"), txtAmountWithoutVat, Caption("کسورات:"), txtDeductions,
                Caption("اضافات:"), txtAdditions, Caption("جمع بدون ارزش افزوده:"), txtSumWithoutVat,
                Caption("جمع با ارزش افزوده:"), txtAmountWithVat,
                pnlCustomFields, pnlCustomFields2, pnlCustomFields3,
                btnSelectProduct, btnNew, btnEdit
            });
            // Calling this method a second time would add another strip and subscribe the toolbar
            // handlers again.
            tabPage2.Controls.Add(strip);

            WireToolbar();
        }

        /// <summary>The toolbar's add/edit/delete/exit buttons run the form's own new/edit/delete paths.</summary>
        private void WireToolbar()
        {
            toolbar.BtnAdd.Click += (_, _) => CreateNewInvoice();
            toolbar.BtnEdit.Click += (_, _) => EditInvoice();
            // Delete runs through RunSafe with a caption, and the returned task is discarded so
            // the click handler stays synchronous.
            toolbar.BtnDelete.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(DeleteInvoiceAsync, "حذف فاکتور");
            toolbar.BtnExit.Click += (_, _) => Close();
        }

        private async Task DeleteInvoiceAsync()
        {
            // A null, zero or negative id means the invoice was never saved, so there is nothing
            // to delete.
            if (_invoiceId is null or <= 0)
            {
                DialogHelper.ShowError("Invoice id is not valid.", AppStrings.Error);
                return;
            }

            if (!DialogHelper.ShowQuestion("فاکتور حذف شود؟", "تایید"))
            {
                return;
            }

            // The invoice type is passed so the service treats the record as a sale invoice.
            var (success, errorMessage) = await _invoiceService.DeleteInvoiceAsync(_invoiceId.Value, AppEnums.InvoiceType.Sale);
            if (!success)
            {
                // When the service gives no message, the generic error text is shown instead.
                DialogHelper.ShowError(errorMessage ?? AppStrings.Error, AppStrings.Error);
                return;
            }

            // Setting DialogResult to OK before closing tells the opener that the stored data
            // changed.
            DialogResult = DialogResult.OK;
            Close();
        }

        private static Panel CustomFieldPanel(Button caption, TextBox box)
        {
            // With WrapContents off, the caption and its box always stay on one line.
            var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, WrapContents = false };
            panel.Controls.Add(caption);
            panel.Controls.Add(box);
            return panel;
        }

        private static Label Caption(string text) => new() { Text = text, AutoSize = true };

        private static TextBox TotalBox() => new() { ReadOnly = true, Width = 110 };

        /// <summary>Loads the saved invoice into the form's own invoice object.</summary>
        private void CopyInvoiceData(Invoices invoice) => Populate(invoice);

        private void ApplyTheme(ThemeSettings theme)
        {
            // A null theme leaves the controls with their default look.
            if (theme != null)
            {
                ThemeManager.ApplyTheme(this, theme);
            }
        }

        private void SetFlatStyleForAllButtons() => SetFlatStyle(this);

        private static void SetFlatStyle(Control parent)
        {
            // The walk is depth-first over all nested controls, so buttons inside panels and tab
            // pages also turn flat, but only controls that exist at call time are affected.
            foreach (Control control in parent.Controls)
            {
                if (control is Button button)
                {
                    button.FlatStyle = FlatStyle.Flat;
                }

                SetFlatStyle(control);
            }
        }

        /// <summary>
        /// Sums the lines and shows the totals (the invoice service stores the header totals on save): amount before discount, discounts,
        /// additions (tax), and the net amount with and without VAT.
        /// </summary>
        private void CalculateTotalUsingAggregation(IEnumerable<InvoiceDetailViewModel> details)
        {
            // The sequence is materialised once so that the three sums do not enumerate it three
            // times.
            var list = details.ToList();
            decimal amount = list.Sum(d => d.Amount);
            // Null discount or tax counts as zero. For example, lines with amounts 600 and 400,
            // one discount of 100 and tax of 90 give amount 1000, without VAT 900 and with VAT
            // 990.
            decimal discounts = list.Sum(d => d.DiscountAmount ?? 0m);
            decimal tax = list.Sum(d => d.TaxAmount ?? 0m);
            decimal withoutVat = amount - discounts;
            decimal withVat = withoutVat + tax;

            SetAmount(txtAmountWithoutVat, amount);
            SetAmount(txtDeductions, discounts);
            SetAmount(txtAdditions, tax);
            SetAmount(txtSumWithoutVat, withoutVat);
            SetAmount(txtAmountWithVat, withVat);
            // The with-VAT figure goes to both txtAmountWithVat and txtSumWithVat.
            SetAmount(txtSumWithVat, withVat);
        }

        private static void SetAmount(TextBox? box, decimal value)
        {
            if (box != null)
            {
                // N0 shows no decimals and uses the current culture's group separator, so 1234567
                // appears as 1,234,567 under an English culture.
                box.Text = value.ToString("N0");
            }
        }

        /// <summary>Opens the editable columns (SetDataGridView's list) for new and edit modes.</summary>
        private void SetDataGridViewColumnsReadOnly()
        {
            // Every column not in the list becomes read-only, including any added earlier.
            foreach (DataGridViewColumn col in dgDetail.Columns)
            {
                string n = col.Name;
                col.ReadOnly = !(n == ConstantStrings.UserUnitName ||
                                 n == ConstantStrings.UserQuantity ||
                                 n == ConstantStrings.UserUnitPrice ||
                                 n == ConstantStrings.UserPriceDiscount ||
                                 n == ConstantStrings.UserDiscountRate ||
                                 n == ConstantStrings.UserPriceDiscountTax);
            }
        }

        /// <summary>New and edit modes: the form may be saved and lines picked.</summary>
        private void SetupEditableState()
        {
            btnConfirm.Enabled = true;
            // Add stays disabled while a new invoice is being created, and is enabled while an
            // existing one is edited.
            toolbar.BtnAdd.Enabled = !_isNew;

            // The null checks let this run before or without the code-created buttons.
            if (btnNew != null)
            {
                btnNew.Visible = false;
            }

            if (btnEdit != null)
            {
                btnEdit.Visible = false;
            }

            if (btnSelectProduct != null)
            {
                btnSelectProduct.Enabled = true;
            }

            if (btnSelectCustomer != null)
            {
                btnSelectCustomer.Enabled = true;
            }
        }

        /// <summary>Custom cell editors come from DataGridViewThreeDigitFormatter; the rows are renumbered.</summary>
        private void ApplyCustomEditControls()
        {
            // Numbers are 1-based and follow list order, so after the middle row of three is
            // removed, the remaining rows read 1 and 2.
            for (int i = 0; i < _invoiceDetails.Count; i++)
            {
                _invoiceDetails[i].RowNumber = i + 1;
            }
        }

        private void copyDetailRow()
        {
            // If the current row is not bound to a view model, the previous copy is kept.
            if (dgDetail.CurrentRow?.DataBoundItem is InvoiceDetailViewModel row)
            {
                _copiedDetail = row;
            }
        }

        private async Task pasteRowDetailAsync()
        {
            // Nothing is pasted if nothing was copied or if the form is read-only.
            if (_copiedDetail == null || _isReadOnly)
            {
                return;
            }

            var source = _copiedDetail;
            // The new entity takes its company, branch and fiscal year from the session and its
            // invoice id from the current invoice. Its own Id is left unset, so the pasted line is
            // new rather than the copied one.
            var detail = new InvoiceDetails
            {
                CompanyId = Belvivex.App.Dtos.Session.Current.CompanyId,
                BranchId = Belvivex.App.Dtos.Session.Current.BranchId,
                FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId,
                InvoiceId = _invoice.Id,
                ProductId = source.ProductId,
                UnitId = source.UnitId,
                MainUnitId = source.MainUnitId,
                Quantity = source.Quantity,
                CalculatedQuantity = source.CalculatedQuantity,
                UnitPrice = source.UnitPrice,
                Amount = source.Amount,
                DiscountPercent = source.DiscountPercent,
                DiscountAmount = source.DiscountAmount,
                TaxPercent = source.TaxPercent,
                TaxAmount = source.TaxAmount,
                Description = source.Description
            };

            // The pasted line is always appended at the end, whichever row is current.
            AddDetail(detail, source.ProductName, source.ProductCode, source.UnitName);
            // All work above runs synchronously, so the returned task is already complete.
            await Task.CompletedTask;
        }

        private void AddDetail(InvoiceDetails detail, string productName, string? productCode, string unitName)
        {
            // The entity and its view model are added together so that the save and the grid see
            // the same lines.
            _invoice.InvoiceDetails.Add(detail);
            var vm = detail.ToViewModel();
            vm.ProductName = productName;
            vm.ProductCode = productCode;
            vm.UnitName = unitName;
            // The row number is taken before the view model is added: with three rows, the new one
            // is numbered 4.
            vm.RowNumber = _invoiceDetails.Count + 1;
            _invoiceDetails.Add(vm);
            _isModified = true;
            CalculateTotalUsingAggregation(_invoiceDetails);
        }

        private async Task dgDetail_UserDeletingRowAsync(DataGridViewRowCancelEventArgs e)
        {
            // In read-only mode, or for a row without a view model (such as the new-row
            // placeholder), the delete is cancelled.
            if (_isReadOnly || e.Row?.DataBoundItem is not InvoiceDetailViewModel row)
            {
                e.Cancel = true;
                return;
            }

            if (!DialogHelper.ShowQuestion("ردیف انتخاب شده حذف شود؟", "تایید"))
            {
                e.Cancel = true;
                return;
            }

            // The entity is found through the view model's link, or else by a positive matching
            // Id. A line with neither is removed only from the grid list.
            var detail = row.OriginalInvoiceDetail
                         ?? _invoice.InvoiceDetails.FirstOrDefault(d => d.Id == row.Id && row.Id > 0);
            if (detail != null)
            {
                _invoice.InvoiceDetails.Remove(detail);
            }

            // The grid removes the row itself when the user deletes it; a keyboard delete does not.
            e.Cancel = true;
            // Removing the view model from the bound list is what takes the row out of the grid.
            _invoiceDetails.Remove(row);
            _isModified = true;
            ApplyCustomEditControls();
            CalculateTotalUsingAggregation(_invoiceDetails);
            // Everything before this await runs synchronously, so e.Cancel is already set when the
            // grid checks it.
            await Task.CompletedTask;
        }

        private void dgDetail_MouseDown(object? sender, MouseEventArgs e)
        {
            // A right click selects the row under the mouse so the context menu acts on it.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            var hit = dgDetail.HitTest(e.X, e.Y);
            // Clicks on headers or empty space give index -1 and leave the current cell unchanged.
            if (hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
            {
                dgDetail.CurrentCell = dgDetail.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
            }
        }

        private void dgDetail_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            // The product-name button column picks the product again for a new line.
            if (e.RowIndex < 0 || _isReadOnly)
            {
                return;
            }

            if (dgDetail.Columns[e.ColumnIndex].Name == ConstantStrings.UserProductName)
            {
                _ = EventHandlerExtensions.RunSafe(ProductSelection, "انتخاب محصول");
            }
        }

        private void dgDetail_SelectionChanged(object? sender, EventArgs e)
        {
            // The menu item is usable only while the form is editable and the current row holds a
            // line.
            toolStripMenuItem1.Enabled = !_isReadOnly && dgDetail.CurrentRow?.DataBoundItem is InvoiceDetailViewModel;
        }

        /// <summary>Picks products through the product picker and adds one line per selection.</summary>
        private async Task ProductSelection()
        {
            if (_isReadOnly)
            {
                return;
            }

            // The picker gets the chosen warehouse and the sale type. It is disposed when the
            // method ends.
            using var picker = new FrmSpProductSelector(_dbContextFactory, _warehouseId, AppEnums.InvoiceType.Sale);
            if (picker.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            foreach (var selection in picker.SelectionResults)
            {
                // Picked lines carry no product code, so the code cell stays empty until the
                // invoice is loaded again.
                AddDetail(CreateInvoiceDetail(selection), selection.ProductTitle, null, selection.UnitName);
            }

            await Task.CompletedTask;
        }

        /// <summary>Writes the grid lines back into the invoice's details before saving.</summary>
        private void FillDetailsFromGrid()
        {
            foreach (var vm in _invoiceDetails)
            {
                // Lines with no matching entity are skipped here. Lines added through AddDetail
                // still reach the save because their entity is already in the invoice's
                // collection.
                var detail = vm.OriginalInvoiceDetail
                             ?? _invoice.InvoiceDetails.FirstOrDefault(d => d.Id == vm.Id && vm.Id > 0);
                if (detail == null)
                {
                    continue;
                }

                // The save attaches the lines by their ids: the product and unit read for the grid (one
                // untracked copy per line) stay behind.
                detail.Product = null;
                detail.Unit = null;
                detail.UnitId = vm.UnitId;
                detail.Quantity = vm.Quantity;
                // Quantity is converted to the main unit: 3 boxes at a conversion rate of 12 give
                // 36.
                detail.CalculatedQuantity = vm.Quantity * vm.ConversionRate;
                detail.UnitPrice = vm.UnitPrice;
                // The amount is recomputed from the grid, not copied: 3 at 50,000 gives 150,000.
                detail.Amount = vm.Quantity * vm.UnitPrice;
                detail.DiscountPercent = vm.DiscountPercent;
                detail.DiscountAmount = vm.DiscountAmount;
                detail.TaxPercent = vm.TaxPercent;
                detail.Description = vm.Description;
            }
        }

        /// <summary>Saves the invoice through the invoice service (numbering, totals, stock and accounting).</summary>
        private async Task SaveInvoiceAsync()
        {
            // The _isSaving flag makes a second click during the awaits do nothing.
            if (_isSaving || _isReadOnly)
            {
                return;
            }

            _isSaving = true;
            try
            {
                // Only a new invoice that has not been stored yet gets its header filled by the
                // service, so a later retry does not fill it again.
                if (_isNew && _invoice.Id <= 0)
                {
                    await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_invoice, _warehouseId, AppEnums.InvoiceType.Sale);
                }

                // Order matters: the header fields, then the lines, then the totals, so the
                // service saves the values the user sees.
                FillInvoiceFromForm();
                FillDetailsFromGrid();
                CalculateTotalUsingAggregation(_invoiceDetails);

                var (success, invoiceId, errorMessage) =
                    await _invoiceService.SaveInvoiceAsync(_invoice, AppEnums.InvoiceType.Sale, _invoice.Id > 0);
                if (!success)
                {
                    DialogHelper.ShowError(errorMessage ?? AppStrings.Error, AppStrings.Error);
                    // On failure the form stays open with the user's edits kept.
                    return;
                }

                _invoice.Id = invoiceId;
                _isModified = false;
                DialogHelper.ShowSuccess("فاکتور ذخیره شد");
                DialogResult = DialogResult.OK;
                Close();
            }
            finally
            {
                // The flag is cleared even when the service reports failure or throws, so saving
                // can be tried again.
                _isSaving = false;
            }
        }

        #region Designer event handlers

        private void buttonOk_Click(object? sender, EventArgs e)
        {
            // A read-only form has nothing to save, so OK only closes it.
            if (_isReadOnly)
            {
                Close();
                return;
            }

            _ = EventHandlerExtensions.RunSafe(SaveInvoiceAsync, "ذخیره فاکتور");
        }

        /// <summary>Next/previous: the designer's navigation buttons switch between the form's tab pages.</summary>
        private void buttonNavNext_Click(object? sender, EventArgs e)
        {
            // The index is clamped to the tab range: on the last tab, Next does nothing.
            if (tabControl.SelectedIndex < tabControl.TabCount - 1)
            {
                tabControl.SelectedIndex++;
            }
        }

        private void buttonNavPrev_Click(object? sender, EventArgs e)
        {
            if (tabControl.SelectedIndex > 0)
            {
                tabControl.SelectedIndex--;
            }
        }

        /// <summary>
        /// Both buttons move the current line one place down or up, rather than duplicating it.
        /// </summary>
        private void buttonCopyRowDown_Click(object? sender, EventArgs e) => MoveCurrentRow(1);

        private void buttonCopyRowUp_Click(object? sender, EventArgs e) => MoveCurrentRow(-1);

        private void MoveCurrentRow(int step)
        {
            if (_isReadOnly || dgDetail.CurrentRow?.DataBoundItem is not InvoiceDetailViewModel row)
            {
                return;
            }

            int from = _invoiceDetails.IndexOf(row);
            int to = from + step;
            // Moving the first row up gives -1 and moving the last row down gives Count, and both
            // are ignored.
            if (from < 0 || to < 0 || to >= _invoiceDetails.Count)
            {
                return;
            }

            _invoiceDetails.RemoveAt(from);
            _invoiceDetails.Insert(to, row);
            ApplyCustomEditControls();
            // The moved row stays current so that repeated clicks keep moving the same line.
            dgDetail.CurrentCell = dgDetail.Rows[to].Cells[0];
            _isModified = true;
        }

        private void buttonPopupEmployee_Click(object? sender, EventArgs e)
        {
            // The designer wires this control; no other built piece gives it a job (no invoice field behind it).
        }

        /// <summary>Picks the warehouse the invoice's lines leave from.</summary>
        private void buttonPopupStore_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(SelectWarehouseAsync, "انتخاب انبار");
        }

        private async Task SelectWarehouseAsync()
        {
            if (_isReadOnly)
            {
                return;
            }

            List<Warehouses> warehouses;
            // The context is disposed before the menu opens, and the list is read without
            // tracking.
            await using (var db = await _dbContextFactory.CreateDbContextAsync())
            {
                long companyId = Belvivex.App.Dtos.Session.Current.CompanyId;
                warehouses = await db.Warehouses.AsNoTracking()
                    .Where(w => w.CompanyId == companyId)
                    .OrderBy(w => w.Id)
                    .ToListAsync();
            }

            using var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            foreach (var warehouse in warehouses)
            {
                // Each item shows the warehouse id and name separated by a colon.
                var item = menu.Items.Add($"{warehouse.Id}:{warehouse.Name}");
                item.Click += (_, _) =>
                {
                    // The lambda captures the loop's warehouse, so each item selects its own
                    // warehouse.
                    _warehouseId = warehouse.Id;
                    textBoxWarehouse.Text = $"{warehouse.Id}:{warehouse.Name}";
                    _isModified = true;
                };
            }

            // The task completes when the menu closes, whether an item was picked or not.
            var tcs = new TaskCompletionSource<bool>();
            menu.Closed += (_, _) => tcs.TrySetResult(true);
            // The menu opens just below the warehouse button.
            menu.Show(buttonWarehouse, new System.Drawing.Point(0, buttonWarehouse.Height));
            await tcs.Task;
            // Let the clicked item's handler run before the menu is disposed.
            await Task.Yield();
        }

        /// <summary>
        /// The add buttons open the same pickers as the popup buttons.
        /// </summary>
        private void buttonAddCustomer_Click(object? sender, EventArgs e) => buttonPopupCustomer_Click(sender, e);

        private void buttonAddStore_Click(object? sender, EventArgs e) => buttonPopupStore_Click(sender, e);

        private void buttonFillStation_Click(object? sender, EventArgs e)
        {
            // The designer wires this control; no other built piece gives it a job (no invoice field behind it).
        }

        /// <summary>The designer's product button (buttonWizard) picks products.</summary>
        private void button1_Click(object? sender, EventArgs e) => btnSelectProduct_Click(sender, e);

        /// <summary>
        /// The sale date button fills the due-date box, and the publish date button fills the
        /// invoice date box.
        /// </summary>
        private void buttonSaleDate_Click(object? sender, EventArgs e) => PickDate(mskTxtPersianDueDate);

        private void buttonPubDate_Click(object? sender, EventArgs e) => PickDate(mskTxtPersianDate);

        private void PickDate(MaskedTextBox box)
        {
            // The box's current text is passed as the starting date, and the callback writes the
            // picked date back into the box.
            FrmPersianDatePicker.ShowDatePicker(box, date => box.Text = date, this, true,
                initialDate: box.Text, dbContextFactory: _dbContextFactory);
        }

        /// <summary>Picks the invoice's customer (a person's float account of the current company).</summary>
        private void buttonPopupCustomer_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(SelectCustomerAsync, "انتخاب طرف حساب");
        }

        private async Task SelectCustomerAsync()
        {
            if (_isReadOnly)
            {
                return;
            }

            List<FloatAccounts> accounts;
            await using (var db = await _dbContextFactory.CreateDbContextAsync())
            {
                long companyId = Belvivex.App.Dtos.Session.Current.CompanyId;
                // Only active accounts of the session company that are linked to a person are
                // listed, ordered by code. The person's province and county are loaded with each
                // account.
                accounts = await db.FloatAccounts
                    .Include(f => f.Person!).ThenInclude(p => p.Province)
                    .Include(f => f.Person!).ThenInclude(p => p.County)
                    .AsNoTracking()
                    .Where(f => f.CompanyId == companyId && f.PersonId != null && f.IsActive)
                    .OrderBy(f => f.Code)
                    .ToListAsync();
            }

            using var dialog = new FrmFloatAccountSelectDialog(accounts);
            // Cancelling the dialog, or closing it with no selection, leaves the customer
            // unchanged.
            if (dialog.ShowDialog(this) != DialogResult.OK || dialog.SelectedFloatAccount == null)
            {
                return;
            }

            var account = dialog.SelectedFloatAccount;
            // FillInvoiceFromForm stores _customerId as the invoice's PersonFloatAccountId.
            _customerId = account.Id;
            lblPersonFloat.Text = account.Name;
            textBoxCustomer.Text = $"{account.Code} - {account.Name}";
            _isModified = true;
        }

        private void removeRowToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            if (dgDetail.CurrentRow != null)
            {
                // The event args are created here and their Cancel flag is not read afterwards.
                // The handler itself removes the line, and the returned task is discarded.
                _ = dgDetail_UserDeletingRowAsync(new DataGridViewRowCancelEventArgs(dgDetail.CurrentRow));
            }
        }

        private void textBoxFinalAmount_KeyPress(object? sender, KeyPressEventArgs e)
        {
            // Digits and control keys only.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                // Marking the key as handled drops the character. Backspace passes because it is a
                // control character.
                e.Handled = true;
            }
        }

        private void textBoxDetails_Leave(object? sender, EventArgs e)
        {
            // The designer wires this control; no other built piece gives it a job (no invoice field behind it).
        }

        #endregion
    }
}
