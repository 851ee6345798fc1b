/*
 * Runs the purchase invoice form. On Load it either starts a new invoice header, taking the first
 * active warehouse, or loads a saved invoice and turns its details into view-model rows. Grid rows
 * live in the _invoiceDetails BindingList shown through _detailsBindingSource: every cell edit
 * recalculates them, and every move or delete renumbers them. On save, WriteLinesToInvoice copies
 * the rows back into _invoice.InvoiceDetails before the invoice service stores them. Each selector
 * opens its own short-lived DbContext, and every person lookup ends in LoadPersonAsync, which
 * keeps PersonFloatAccountId and the customer boxes in step. In read-only mode Save is disabled
 * and grid edits, moves and picks are ignored.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Constants;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sp;
using System.ComponentModel;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp
{
    // فرم فاکتور خرید: constructor and the designer's event handlers (no other built piece defines them).
    public partial class FrmPurchaseInvoice : BaseForm
    {
        private readonly long? _invoiceId;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IInvoiceService _invoiceService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        private readonly bool _isNewInvoice;
        private readonly bool _isReadOnly;
        /// <summary>
        /// A placeholder that LoadInvoiceFormAsync replaces, so handlers never see a null invoice
        /// before Load has run.
        /// </summary>
        private Invoices _invoice = new() { InvoiceTypeId = (long)InvoiceType.Purchase };
        /// <summary>
        /// The grid's only source of rows; row index here equals grid row index because sorting and
        /// user-added rows are not used.
        /// </summary>
        private readonly BindingList<InvoiceDetailViewModel> _invoiceDetails = new();
        private readonly BindingSource _detailsBindingSource = new();

        /// <summary>
        /// Same shape as the sale invoice form: the id first, the flags last (FormFactory.CreatePurchaseInvoiceForm).
        /// </summary>
        public FrmPurchaseInvoice(long? invoiceId, IDbContextFactory<DBContext> dbContextFactory, IInvoiceService invoiceService,
            IReportService reportService, ICustomFieldsService customFieldsService, bool isNew, bool isReadOnly)
        {
            _invoiceId = invoiceId;
            _dbContextFactory = dbContextFactory;
            _invoiceService = invoiceService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _isNewInvoice = isNew;
            _isReadOnly = isReadOnly;

            // Must run before SetupDetailsGrid and before btnSave is touched, because both rely on
            // designer-created controls.
            InitializeComponent();

            btnSave.Enabled = !_isReadOnly;
            SetupDetailsGrid();
            // RunSafe wraps the async load so the Load event handler itself does not await it.
            Load += (_, _) => EventHandlerExtensions.RunSafe(LoadInvoiceFormAsync, nameof(LoadInvoiceFormAsync));
        }

        private async Task LoadInvoiceFormAsync()
        {
            // The new-invoice path runs when the flag is set or when no usable id exists (null, 0
            // or negative).
            if (_isNewInvoice || !_invoiceId.HasValue || _invoiceId <= 0)
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // With no active warehouse FirstOrDefaultAsync yields 0, and that 0 is passed on
                // to the header fill.
                var warehouseId = await db.Warehouses.Where(w => w.IsActive).Select(w => w.Id).FirstOrDefaultAsync();
                _invoice = new Invoices { InvoiceTypeId = (long)InvoiceType.Purchase, DocDate = DateTime.Now };
                await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_invoice, warehouseId, InvoiceType.Purchase);
            }
            else
            {
                _invoice = await _invoiceService.LoadInvoiceAsync(_invoiceId.Value);
                _invoiceDetails.Clear();
                // Rows are rebuilt in SortIndex order and numbered 1..n by their position, so gaps
                // in stored SortIndex values disappear.
                foreach (var detail in _invoice.InvoiceDetails.OrderBy(d => d.SortIndex))
                    _invoiceDetails.Add(await _invoiceService.ConvertToViewModelAsync(detail, _invoiceDetails.Count + 1));
                // Fills the computed amount columns for the loaded rows before the grid shows
                // them.
                RecalculateLines();
            }

            mtxtDate.Text = _invoice.DocDate.ToPersianDate();
            txtDescription.Text = _invoice.Description;
            cmbInvoiceType.Text = AppEnumHelper.GetName(InvoiceType.Purchase);
            // Runs last, after _invoice has been replaced, so the person id is written into the
            // current invoice object.
            await LoadPersonAsync(_invoice.PersonFloatAccountId);
        }

        /// <summary>Shows the person (float account) of the invoice in the customer fields; 0 clears them.</summary>
        private async Task LoadPersonAsync(long floatAccountId)
        {
            // Zero or a negative id clears the fields; so does an id with no matching account
            // (below), and clearing also resets PersonFloatAccountId to 0.
            if (floatAccountId <= 0)
            {
                ClearPerson();
                return;
            }

            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var account = await db.FloatAccounts.Include(f => f.Person).FirstOrDefaultAsync(f => f.Id == floatAccountId);
            if (account == null)
            {
                ClearPerson();
                return;
            }

            // The invoice's person is only set here, after the account has been found.
            _invoice.PersonFloatAccountId = account.Id;
            txtCustomerID.Text = account.Code;
            txtCustomerName.Text = account.Name;
            txtCustomerMobile.Text = account.Person?.MobileNumber;
            txtCustomerPhone.Text = account.Person?.PhoneNumber;
            txtCustomerEmail.Text = account.Person?.Email;
            txtCustomerAddress.Text = account.Person?.Address;
            txtCustomerPostalCode.Text = account.Person?.PostalCode;
            txtCustomerNationalCode.Text = account.Person?.NationalCode;
            txtCustomerEconomicCode.Text = account.Person?.EconomicCode;
        }

        private void ClearPerson()
        {
            _invoice.PersonFloatAccountId = 0;
            foreach (var box in new[] { txtCustomerID, txtCustomerName, txtCustomerMobile, txtCustomerPhone, txtCustomerEmail,
                         txtCustomerAddress, txtCustomerPostalCode, txtCustomerNationalCode, txtCustomerEconomicCode, txtCustomerCompanyName })
                box.Text = string.Empty;
        }

        private void btnCancel_Click(object? sender, EventArgs e)
        {
            // Guards against a second close after the form has already been disposed.
            if (!IsDisposed) Close();
        }

        private void btnSave_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SaveAsync, nameof(SaveAsync));

        private async Task SaveAsync()
        {
            if (_isReadOnly) return;
            // A partly typed date is ignored and the invoice keeps its previous DocDate.
            if (mtxtDate.MaskFull)
                _invoice.DocDate = mtxtDate.Text.ToGregorianDate();
            _invoice.Description = txtDescription.Text;
            // Lines must be copied into the entity before saving, or the service would store the
            // old detail list.
            WriteLinesToInvoice();

            // The third argument is true for an existing invoice and false for a new one.
            var (success, invoiceId, error) = await _invoiceService.SaveInvoiceAsync(_invoice, InvoiceType.Purchase, !_isNewInvoice);
            if (!success)
            {
                // A failure with no message still shows an (empty) error dialog and keeps the form
                // open.
                DialogHelper.ShowError(error ?? string.Empty);
                return;
            }

            // Keeps the saved id on the invoice object; the form then closes with OK for its
            // caller.
            _invoice.Id = invoiceId;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnPrint_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(PrintAsync, nameof(PrintAsync));

        private async Task PrintAsync()
        {
            // An unsaved invoice (Id 0) prints nothing.
            if (_invoice.Id <= 0) return;
            // The form's Name is the report key passed to the report service, and the factory
            // delegate lets ReportPrinter fetch the report itself.
            await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, _invoice.Id), "فاکتور خرید");
        }

        // The two arrow buttons above the grid (Down24x24 / Up24x24 images): move the current line down / up.
        private void btnMoveDown_Click(object? sender, EventArgs e) => MoveCurrentLine(+1);

        private void btnMoveUp_Click(object? sender, EventArgs e) => MoveCurrentLine(-1);

        private void MoveCurrentLine(int step)
        {
            // The pattern match needs a current row with a non-negative index; read-only mode
            // never reorders.
            if (_isReadOnly || _dataGridView.CurrentRow is not { Index: >= 0 } row) return;
            var from = row.Index;
            var to = from + step;
            // Moves off either end are ignored; with 3 rows and the last one current (index 2),
            // step +1 gives 3 ≥ Count and nothing happens.
            if (to < 0 || to >= _invoiceDetails.Count) return;
            var item = _invoiceDetails[from];
            _invoiceDetails.RemoveAt(from);
            _invoiceDetails.Insert(to, item);
            // Renumbering before the cell is reselected keeps SortIndex equal to position + 1 for
            // every row.
            Renumber();
            // Reselects the moved row so that repeated clicks keep moving the same line.
            _dataGridView.CurrentCell = _dataGridView.Rows[to].Cells[0];
        }

        private void Renumber()
        {
            // SortIndex is 1-based and is later written to the stored detail by
            // WriteLinesToInvoice.
            for (var i = 0; i < _invoiceDetails.Count; i++)
                _invoiceDetails[i].SortIndex = i + 1;
            // Makes the grid redraw the changed row numbers.
            _detailsBindingSource.ResetBindings(false);
        }

        private void SetupDetailsGrid()
        {
            // Columns are defined by hand, and rows are added only by the picker, never through a
            // blank grid row.
            _dataGridView.AutoGenerateColumns = false;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dataGridView.ShowTotals = true;
            // These three bound properties are summed in the grid's total row.
            _dataGridView.ColumnsToSum.AddRange([nameof(InvoiceDetailViewModel.Amount), nameof(InvoiceDetailViewModel.TaxAmount), nameof(InvoiceDetailViewModel.NetAmount)]);
            // Each column's name doubles as its DataPropertyName, so it must match an
            // InvoiceDetailViewModel property; in read-only mode every column is read-only.
            DataGridViewTextBoxColumn Column(string name, string header, bool readOnly) =>
                new() { Name = name, DataPropertyName = name, HeaderText = header, ReadOnly = readOnly || _isReadOnly };
            _dataGridView.Columns.AddRange(
                Column(nameof(InvoiceDetailViewModel.RowNumber), "ردیف", true),
                Column(nameof(InvoiceDetailViewModel.ProductName), "کالا", true),
                Column(nameof(InvoiceDetailViewModel.UnitName), "واحد", true),
                Column(nameof(InvoiceDetailViewModel.Quantity), "تعداد", false),
                Column(nameof(InvoiceDetailViewModel.UnitPrice), "فی", false),
                Column(nameof(InvoiceDetailViewModel.Amount), "مبلغ", true),
                Column(nameof(InvoiceDetailViewModel.DiscountPercent), "درصد تخفیف", false),
                Column(nameof(InvoiceDetailViewModel.TaxPercent), "درصد مالیات", false),
                Column(nameof(InvoiceDetailViewModel.TaxAmount), "مالیات", true),
                Column(nameof(InvoiceDetailViewModel.NetAmount), "مبلغ نهایی", true),
                Column(nameof(InvoiceDetailViewModel.DetailDescription), "توضیحات", false));
            _detailsBindingSource.DataSource = _invoiceDetails;
            _dataGridView.DataSource = _detailsBindingSource;
            // Text that cannot be converted to the bound property's type does not raise an
            // exception dialog.
            _dataGridView.DataError += (_, e) => e.ThrowException = false;
            // Every finished edit recomputes all rows, so totals follow quantity, price and
            // percentage changes.
            _dataGridView.CellEndEdit += (_, _) => RecalculateLines();
            _dataGridView.KeyDown += (_, e) =>
            {
                if (_isReadOnly) return;
                if (e.KeyCode == Keys.Insert)
                {
                    e.Handled = true;
                    EventHandlerExtensions.RunSafe(PickProductsAsync, nameof(PickProductsAsync));
                }
                else if (e.KeyCode == Keys.Delete && _dataGridView.CurrentRow is { Index: >= 0 } row && row.Index < _invoiceDetails.Count)
                {
                    e.Handled = true;
                    _invoiceDetails.RemoveAt(row.Index);
                    Renumber();
                }
            };
        }

        /// <summary>Opens the product picker and adds the chosen products as lines.</summary>
        private async Task PickProductsAsync()
        {
            // The picker is limited to the invoice's warehouse and the purchase invoice type.
            using var picker = new FrmSpProductSelector(_dbContextFactory, _invoice.WarehouseId, InvoiceType.Purchase);
            if (await FormDialogHelper.ShowDialogAsync(picker, this) != DialogResult.OK) return;
            foreach (var selection in picker.SelectionResults)
            {
                var detail = new InvoiceDetails
                {
                    CompanyId = _invoice.CompanyId,
                    BranchId = _invoice.BranchId,
                    FiscalYearId = _invoice.FiscalYearId,
                    ProductId = selection.ProductId,
                    UnitId = selection.UnitId,
                    MainUnitId = selection.MainUnitId,
                    Quantity = selection.Quantity,
                    UnitPrice = selection.UnitPrice,
                    TaxPercent = AppSettingsHolder.CurrentSettings.CalculateVatByDefault ? AppSettingsHolder.CurrentSettings.DefaultVatRate : 0m,
                    Description = string.Empty
                };
                // Each new row is numbered after the existing ones.
                _invoiceDetails.Add(await _invoiceService.ConvertToViewModelAsync(detail, _invoiceDetails.Count + 1));
            }

            RecalculateLines();
        }

        /// <summary>Line amounts as InvoiceService computes them on save (amount, discount, tax, net).</summary>
        private void RecalculateLines()
        {
            foreach (var item in _invoiceDetails)
            {
                // Example: quantity 3 at 12,500 gives Amount 37,500.
                item.Amount = item.Quantity * item.UnitPrice;
                // Only a positive percentage recomputes DiscountAmount; otherwise any
                // DiscountAmount already on the row is kept as it is.
                if (item.DiscountPercent is > 0)
                    item.DiscountAmount = Math.Round(item.Amount * item.DiscountPercent.Value / 100, 0);
                item.AfterDiscountAmount = item.Amount - (item.DiscountAmount ?? 0);
                // With 9% tax, 33,750 gives 3,037.5, which Math.Round's default to-even rounding
                // turns into 3,038, so TotalAmount is 36,788; missing values count as 0.
                item.TaxAmount = Math.Round((item.AfterDiscountAmount ?? 0) * (item.TaxPercent ?? 0) / 100, 0);
                item.TotalAmount = (item.AfterDiscountAmount ?? 0) + (item.TaxAmount ?? 0);
            }

            _detailsBindingSource.ResetBindings(false);
        }

        private void WriteLinesToInvoice()
        {
            // The detail list is rebuilt on every save, so removed grid rows drop out of the
            // invoice.
            _invoice.InvoiceDetails.Clear();
            foreach (var item in _invoiceDetails)
            {
                // Rows loaded from the database reuse their original entity object; new rows get
                // company, branch and fiscal year from the header.
                var detail = item.OriginalInvoiceDetail ?? new InvoiceDetails
                {
                    CompanyId = _invoice.CompanyId,
                    BranchId = _invoice.BranchId,
                    FiscalYearId = _invoice.FiscalYearId,
                };
                // Only inputs, DiscountAmount, description and order are copied; the other
                // computed amounts are left to the service.
                detail.ProductId = item.ProductId;
                detail.UnitId = item.UnitId;
                detail.MainUnitId = item.MainUnitId;
                detail.Quantity = item.Quantity;
                detail.UnitPrice = item.UnitPrice;
                detail.DiscountPercent = item.DiscountPercent;
                detail.DiscountAmount = item.DiscountAmount;
                detail.TaxPercent = item.TaxPercent;
                detail.Description = item.Description;
                detail.SortIndex = (int)item.SortIndex;
                _invoice.InvoiceDetails.Add(detail);
            }
        }

        // "نمایش تفصیلی": the person's profile report.
        private void DetailedItem_Click(object? sender, EventArgs e)
        {
            // Opens only when a person is set, as a modeless window owned by this form.
            if (_invoice.PersonFloatAccountId > 0)
                new Belvivex.App.Forms.Reports.Prs.FrmPersonProfileReport(_dbContextFactory, _invoice.PersonFloatAccountId).Show(this);
        }

        // "انتخاب از برنامه" (pick from the program's product list): the product picker; its lines go into the grid.
        private void btnSPlan_Click(object? sender, EventArgs e)
        {
            if (!_isReadOnly) EventHandlerExtensions.RunSafe(PickProductsAsync, nameof(PickProductsAsync));
        }

        // "انتخاب پروژه"
        private void btnProject_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectProjectAsync, nameof(SelectProjectAsync));

        private async Task SelectProjectAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Any project account can be chosen; the choice is shown as "code - name" in the text
            // box.
            var project = await SelectorService.ShowSelectorAsync(db.ProjectAccounts.AsQueryable(), btnProject.Text, p => p.Name, p => p.Code, owner: this);
            if (project != null) txtProject.Text = $"{project.Code} - {project.Name}";
        }

        // "انتخاب رسید انبار"
        private void btnWarehouseReceipt_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectWarehouseReceiptAsync, nameof(SelectWarehouseReceiptAsync));

        private async Task SelectWarehouseReceiptAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Only stock documents that have a document number are offered, and the number is what
            // appears in the text box.
            var doc = await SelectorService.ShowSelectorAsync(db.StockDocs.Where(d => d.DocNo != null), btnWarehouseReceipt.Text, d => d.DocNo!, owner: this);
            if (doc != null) txtWarehouseReceipt.Text = doc.DocNo;
        }

        // "انتخاب فاکتور": a purchase invoice as the reference of this one.
        private void btnPurchaseInvoice_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectReferenceInvoiceAsync, nameof(SelectReferenceInvoiceAsync));

        private async Task SelectReferenceInvoiceAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Lists other purchase invoices with a document number, never this invoice itself.
            var invoice = await SelectorService.ShowSelectorAsync(
                db.Invoices.Where(i => i.InvoiceTypeId == (long)InvoiceType.Purchase && i.Id != _invoice.Id && i.DocNo != null),
                btnPurchaseInvoice.Text, i => i.DocNo!, owner: this);
            if (invoice == null) return;
            txtPurchaseInvoice.Text = invoice.DocNo;
            // Only the id of the chosen invoice is stored on this invoice; its number is just
            // shown.
            _invoice.ReferenceInvoiceId = invoice.Id;
        }

        // "لیست حسابهای تفصیلی"
        private void btnCustomer_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectPersonAsync, nameof(SelectPersonAsync));

        private async Task SelectPersonAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // Only active accounts are offered, and the chosen one is reloaded by id so every
            // customer box is filled.
            var account = await SelectorService.ShowSelectorAsync(db.FloatAccounts.Where(f => f.IsActive), btnCustomer.Text, f => f.Name, f => f.Code, owner: this);
            if (account != null) await LoadPersonAsync(account.Id);
        }

        // "قفل تاریخ": locks/unlocks the invoice date.
        private void btnLockDate_Click(object? sender, EventArgs e) => mtxtDate.ReadOnly = !mtxtDate.ReadOnly;

        // "ایجاد گروه": no group entity for float accounts is known to this form.
        private void btnCustomerCreateGroup_Click(object? sender, EventArgs e) { }

        private void txtCustomerID_KeyPress(object? sender, KeyPressEventArgs e)
        {
            // Only Enter starts a lookup; marking it handled stops the key from reaching the text
            // box.
            if (e.KeyChar != (char)Keys.Enter) return;
            e.Handled = true;
            EventHandlerExtensions.RunSafe(LoadPersonByCodeAsync, nameof(LoadPersonByCodeAsync));
        }

        /// <summary>
        /// Leaving the box also looks up, so Enter followed by leaving runs the lookup twice.
        /// </summary>
        private void txtCustomerID_Leave(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(LoadPersonByCodeAsync, nameof(LoadPersonByCodeAsync));

        private async Task LoadPersonByCodeAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var code = txtCustomerID.Text.Trim();
            // An unmatched code yields id 0, which LoadPersonAsync turns into cleared person
            // fields.
            var id = await db.FloatAccounts.Where(f => f.Code == code).Select(f => f.Id).FirstOrDefaultAsync();
            await LoadPersonAsync(id);
        }

        // "پاکسازی": clears the person fields.
        private void btnSearch_Click(object? sender, EventArgs e) => ClearPerson();
    }
}
