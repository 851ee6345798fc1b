using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Constants;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp
{
    // فرم فاکتور خرید: constructor and the designer's event handlers (no kept piece defines them).
    public partial class FrmPurchaseInvoice : BaseForm
    {
        private readonly long? _invoiceId;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IInvoiceService _invoiceService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        private readonly bool _isNewInvoice;
        private readonly bool _isReadOnly;
        private Invoices _invoice = new() { InvoiceTypeId = (long)InvoiceType.Purchase };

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

            InitializeComponent();

            btnSave.Enabled = !_isReadOnly;
            Load += (_, _) => EventHandlerExtensions.RunSafe(LoadInvoiceFormAsync, nameof(LoadInvoiceFormAsync));
        }

        private async Task LoadInvoiceFormAsync()
        {
            if (_isNewInvoice || !_invoiceId.HasValue || _invoiceId <= 0)
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var warehouseId = await db.Warehouses.Where(w => w.IsActive).Select(w => w.Id).FirstOrDefaultAsync();
                _invoice = new Invoices { InvoiceTypeId = (long)InvoiceType.Purchase, DocDate = DateTime.Now };
                await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_invoice, warehouseId, InvoiceType.Purchase);
            }
            else
            {
                _invoice = await _invoiceService.LoadInvoiceAsync(_invoiceId.Value);
            }

            mtxtDate.Text = _invoice.DocDate.ToPersianDate();
            txtDescription.Text = _invoice.Description;
            cmbInvoiceType.Text = AppEnumHelper.GetName(InvoiceType.Purchase);
            await LoadPersonAsync(_invoice.PersonFloatAccountId);
        }

        /// <summary>Shows the person (float account) of the invoice in the customer fields; 0 clears them.</summary>
        private async Task LoadPersonAsync(long floatAccountId)
        {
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
            if (!IsDisposed) Close();
        }

        private void btnSave_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SaveAsync, nameof(SaveAsync));

        private async Task SaveAsync()
        {
            if (_isReadOnly) return;
            if (mtxtDate.MaskFull)
                _invoice.DocDate = mtxtDate.Text.ToGregorianDate();
            _invoice.Description = txtDescription.Text;

            var (success, invoiceId, error) = await _invoiceService.SaveInvoiceAsync(_invoice, InvoiceType.Purchase, !_isNewInvoice);
            if (!success)
            {
                DialogHelper.ShowError(error ?? string.Empty);
                return;
            }

            _invoice.Id = invoiceId;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnPrint_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(PrintAsync, nameof(PrintAsync));

        private async Task PrintAsync()
        {
            if (_invoice.Id <= 0) return;
            await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, _invoice.Id), "فاکتور خرید");
        }

        // The designer gives these two buttons no text and no piece says what they do.
        private void btnDostuk100_Click(object? sender, EventArgs e) { }

        private void btnYekan100_Click(object? sender, EventArgs e) { }

        // "نمایش تفصیلی": the person's profile report.
        private void DetailedItem_Click(object? sender, EventArgs e)
        {
            if (_invoice.PersonFloatAccountId > 0)
                new Belvivex.App.Forms.Reports.Prs.FrmPersonProfileReport(_dbContextFactory, _invoice.PersonFloatAccountId).Show(this);
        }

        // "انتخاب از برنامه": no plan entity exists in the data library.
        private void btnSPlan_Click(object? sender, EventArgs e) { }

        // "انتخاب پروژه"
        private void btnProject_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectProjectAsync, nameof(SelectProjectAsync));

        private async Task SelectProjectAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var project = await SelectorService.ShowSelectorAsync(db.ProjectAccounts.AsQueryable(), btnProject.Text, p => p.Name, p => p.Code, owner: this);
            if (project != null) txtProject.Text = $"{project.Code} - {project.Name}";
        }

        // "انتخاب رسید انبار"
        private void btnWarehouseReceipt_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectWarehouseReceiptAsync, nameof(SelectWarehouseReceiptAsync));

        private async Task SelectWarehouseReceiptAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var doc = await SelectorService.ShowSelectorAsync(db.StockDocs.Where(d => d.DocNo != null), btnWarehouseReceipt.Text, d => d.DocNo!, owner: this);
            if (doc != null) txtWarehouseReceipt.Text = doc.DocNo;
        }

        // "انتخاب فاکتور": a purchase invoice as the reference of this one.
        private void btnPurchaseInvoice_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectReferenceInvoiceAsync, nameof(SelectReferenceInvoiceAsync));

        private async Task SelectReferenceInvoiceAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var invoice = await SelectorService.ShowSelectorAsync(
                db.Invoices.Where(i => i.InvoiceTypeId == (long)InvoiceType.Purchase && i.Id != _invoice.Id && i.DocNo != null),
                btnPurchaseInvoice.Text, i => i.DocNo!, owner: this);
            if (invoice == null) return;
            txtPurchaseInvoice.Text = invoice.DocNo;
            _invoice.ReferenceInvoiceId = invoice.Id;
        }

        // "لیست حسابهای تفصیلی"
        private void btnCustomer_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(SelectPersonAsync, nameof(SelectPersonAsync));

        private async Task SelectPersonAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var account = await SelectorService.ShowSelectorAsync(db.FloatAccounts.Where(f => f.IsActive), btnCustomer.Text, f => f.Name, f => f.Code, owner: this);
            if (account != null) await LoadPersonAsync(account.Id);
        }

        // "قفل تاریخ": locks/unlocks the invoice date.
        private void btnLockDate_Click(object? sender, EventArgs e) => mtxtDate.ReadOnly = !mtxtDate.ReadOnly;

        // "ایجاد گروه": no group entity for float accounts is known to this form.
        private void btnCustomerCreateGroup_Click(object? sender, EventArgs e) { }

        private void txtCustomerID_KeyPress(object? sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Enter) return;
            e.Handled = true;
            EventHandlerExtensions.RunSafe(LoadPersonByCodeAsync, nameof(LoadPersonByCodeAsync));
        }

        private void txtCustomerID_Leave(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(LoadPersonByCodeAsync, nameof(LoadPersonByCodeAsync));

        private async Task LoadPersonByCodeAsync()
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            var code = txtCustomerID.Text.Trim();
            var id = await db.FloatAccounts.Where(f => f.Code == code).Select(f => f.Id).FirstOrDefaultAsync();
            await LoadPersonAsync(id);
        }

        // "پاکسازی": clears the person fields.
        private void btnSearch_Click(object? sender, EventArgs e) => ClearPerson();
    }
}
