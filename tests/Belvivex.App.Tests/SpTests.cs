using System.Reflection;
using System.Threading;
using Belvivex.App.Dtos;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Forms.sp;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Sp;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Sales and purchases (part sp) on the fixture's scratch database, through the part's own forms as
/// FormFactory builds them (the main window's menu commands call the same methods): a sale invoice is
/// entered, saved, listed, reopened and edited; a purchase invoice the same; a saved sale order becomes an
/// invoice; a sale return is saved. The accounting document types an invoice posts to (SalesInvoice,
/// PurchaseInvoice, SalesReturnInvoice) are defined first, as a user defines them.
/// </summary>
[Collection("App")]
public class SpTests
{
    private readonly AppFixture _app;
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);
    private readonly long _customerId, _productId, _unitId, _warehouseId;
    private readonly string _customerCode, _productName;

    public SpTests(AppFixture app)
    {
        _app = app;
        using var db = _app.CreateDbContext();
        var type = new FloatAccountTypes { CompanyId = 1, Code = "S" + _tag, Name = "مشتریان " + _tag, IsActive = true };
        var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "S" + _tag, Name = "علی " + _tag, NationalCode = "N" + _tag, IsActive = true };
        var customer = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Person = person, Code = "S" + _tag, Name = "علی " + _tag, IsActive = true };
        var unit = new Units { Code = "S" + _tag, Name = "عدد " + _tag, IsActive = true };
        var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "S" + _tag, Name = "کالا " + _tag, Unit = unit, DefaultUnit = unit };
        var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "S" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
        db.AddRange(customer, product, warehouse);
        Save(db);
        (_customerId, _productId, _unitId, _warehouseId) = (customer.Id, product.Id, unit.Id, warehouse.Id);
        (_customerCode, _productName) = (customer.Code, product.Name);

        // The document types the invoice service posts to, each with a debit line on the invoice's person
        // and a credit line on a sales/purchase account, both from the payable amount.
        var debit = new ChartOfAccounts { Code = "SD" + _tag, Key = "KSD" + _tag, Name = "دریافتنی " + _tag, Level = 1, FullPath = "SD" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        var credit = new ChartOfAccounts { Code = "SC" + _tag, Key = "KSC" + _tag, Name = "فروش " + _tag, Level = 1, FullPath = "SC" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        db.AddRange(debit, credit);
        Save(db);
        foreach (var code in new[] { AppEnums.SystemDocType.SalesInvoice, AppEnums.SystemDocType.PurchaseInvoice, AppEnums.SystemDocType.SalesReturnInvoice })
        {
            if (db.AccDocConfigs.Any(c => c.AccDocTypeCode == code.ToString())) continue;
            var docType = db.AccDocTypes.Single(t => t.Code == code.ToString()); // seeded by the schema step
            db.AccDocConfigs.Add(Config(docType, debit, 1, AppEnums.ChartOfAccountSide.Debit, true));
            db.AccDocConfigs.Add(Config(docType, credit, 2, AppEnums.ChartOfAccountSide.Credit, false));
            Save(db);
        }
        AccDocTypeCache.InitializeAsync(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>()).GetAwaiter().GetResult();
    }

    private static AccDocConfigs Config(AccDocTypes type, ChartOfAccounts account, int sort, string side, bool onPerson) => new()
    {
        AccDocTypeId = type.Id, AccDocTypeCode = type.Code, ConfigKey = type.Code + "_" + sort, ConfigName = account.Name,
        ChartOfAccountId = account.Id, ChartOfAccountKey = account.Key, SortIndex = sort, SideType = side,
        AmountSourceField = ela.jfo.Iy(), UseFloatAccount = onPerson, FloatAccountSourceField = onPerson ? ela.jfo.f() : string.Empty,
        IsActive = true, UniqueId = Guid.NewGuid()
    };

    private static void Save(DBContext db)
    {
        foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
            AppFixture.Filled(entry.Entity);
        db.SaveChanges();
    }

    private SpProductSelectionResult Picked(decimal quantity, decimal price) => new()
    {
        ProductId = _productId, ProductTitle = _productName, UnitId = _unitId, MainUnitId = _unitId, UnitName = "عدد",
        ConversionRate = 1, Quantity = quantity, UnitPrice = price
    };

    /// <summary>No error or warning box, no unhandled error and no other dialog came up (information boxes may).</summary>
    private static void NoError(List<string> messages) =>
        Assert.DoesNotContain(messages, m => m.StartsWith("خطا") || m.StartsWith("هشدار") || m.StartsWith("error:") || m.StartsWith("dialog:"));

    private static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(target, value);

    [Fact] // job: a sale invoice is entered, saved (number, totals, stock and accounting documents), listed, reopened and edited
    public void Sale_invoice_is_saved_listed_reopened_and_edited()
    {
        var messages = new List<string>();
        long invoiceId;
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreateSaleInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0, 60000), "new invoice did not load" + string.Join(" | ", messages));
                // The customer and product pickers' results, as their dialogs hand them to the form.
                SetField(form, "_customerId", _customerId);
                SetField(form, "_warehouseId", _warehouseId);
                Ui.Call(form, "AddDetail", Ui.Call(form, "CreateInvoiceDetail", Picked(3, 1000)), _productName, null, "عدد");
                Ui.Wait((Task)Ui.Call(form, "SaveInvoiceAsync")!);
            }
        });
        NoError(messages);

        using (var db = _app.CreateDbContext())
        {
            var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 1);
            invoiceId = saved.Id;
            Assert.Equal(3000m, saved.Amount);
            Assert.False(string.IsNullOrEmpty(saved.DocNo));
            Assert.Equal(3m, Assert.Single(saved.InvoiceDetails).Quantity);
            Assert.True(db.StockDocs.Any(s => s.InvoiceId == invoiceId));
            Assert.True(db.AccDocs.Any(a => a.SourceId == invoiceId && a.AccDocTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.SalesInvoice)));
        }

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // Listed.
                using (var list = FormFactory.CreateSaleInvoiceListForm())
                {
                    list.Show();
                    // The list opens on the current month up to the fiscal year's end; the fixture's year
                    // may end before today, so the user widens the range to today.
                    Ui.PumpUntil(() => false, 1500);
                    Ui.Field<BaseToolbar>(list, "baseToolbar").TxtToDate.Text = DateTimeHelper.GetCurrentPersianDate();
                    Ui.Wait((Task)Ui.Call(list, "LoadData")!);
                    Assert.True(Ui.PumpUntil(() => Ui.Descendants(list).OfType<DataGridView>().Any(g => g.Rows.Cast<DataGridViewRow>()
                        .Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, invoiceId) || (c.Value?.ToString()?.Contains(_customerCode) ?? false))))),
                        "invoice not listed" + string.Join(" | ", messages));
                }

                // Reopened for editing (the list's edit button) and the quantity changed.
                var form = FormFactory.CreateSaleInvoiceForm(invoiceId, false);
                form.Show();
                var lines = Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails");
                Assert.True(Ui.PumpUntil(() => lines.Count == 1), "invoice did not reopen" + string.Join(" | ", messages));
                Assert.Equal(_customerId, Ui.Field<long>(form, "_customerId"));
                lines[0].Quantity = 5;
                Ui.Wait((Task)Ui.Call(form, "SaveInvoiceAsync")!);
            }
        });
        NoError(messages);

        using var check = _app.CreateDbContext();
        var edited = check.Invoices.Include(i => i.InvoiceDetails).Single(i => i.Id == invoiceId);
        Assert.Equal(_customerId, edited.PersonFloatAccountId);
        Assert.Equal(5000m, edited.Amount);
        Assert.Equal(5m, Assert.Single(edited.InvoiceDetails).Quantity);
    }

    [Fact] // job: a purchase invoice is entered, saved, reopened and edited
    public void Purchase_invoice_is_saved_reopened_and_edited()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreatePurchaseInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => !string.IsNullOrEmpty(Ui.Field<Invoices>(form, "_invoice").DocNo) && Ui.Field<TextBox>(form, "cmbInvoiceType").Text.Length > 0, 60000), "new purchase invoice did not load" + string.Join(" | ", messages));
                // The person typed by code, the product picked (as the picker's lines reach the grid).
                Ui.Field<TextBox>(form, "txtCustomerID").Text = _customerCode;
                Ui.Wait((Task)Ui.Call(form, "LoadPersonByCodeAsync")!);
                Assert.Equal("علی " + _tag, Ui.Field<TextBox>(form, "txtCustomerName").Text);
                var invoice = Ui.Field<Invoices>(form, "_invoice");
                invoice.WarehouseId = _warehouseId;
                var service = _app.Services.GetRequiredService<IInvoiceService>();
                var lines = Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails");
                var detail = new InvoiceDetails { CompanyId = invoice.CompanyId, BranchId = invoice.BranchId, FiscalYearId = invoice.FiscalYearId, ProductId = _productId, UnitId = _unitId, MainUnitId = _unitId, Quantity = 4, UnitPrice = 2500, Description = string.Empty };
                var task = service.ConvertToViewModelAsync(detail, 1);
                Ui.Wait(task);
                lines.Add(task.Result);
                Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            }
        });
        NoError(messages);

        long invoiceId;
        using (var db = _app.CreateDbContext())
        {
            var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 2);
            invoiceId = saved.Id;
            Assert.Equal(10000m, saved.Amount);
            Assert.True(db.StockDocs.Any(s => s.InvoiceId == invoiceId));
        }

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreatePurchaseInvoiceForm(invoiceId, false);
                form.Show();
                var lines = Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails");
                Assert.True(Ui.PumpUntil(() => lines.Count == 1), "purchase invoice did not reopen" + string.Join(" | ", messages));
                lines[0].Quantity = 6;
                Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            }
        });
        NoError(messages);

        using var check = _app.CreateDbContext();
        Assert.Equal(15000m, check.Invoices.Single(i => i.Id == invoiceId).Amount);
    }

    [Fact] // job: a sale order is saved in FrmSaleOrder and turned into a sale invoice that points back at it
    public void Sale_order_is_saved_and_turned_into_an_invoice()
    {
        var messages = new List<string>();
        long orderId = 0;
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreateSaleOrderForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtDocNo").Text.Length > 0, 60000), "new order did not load" + string.Join(" | ", messages));
                SetField(form, "PersonFloatAccountId", _customerId);
                SetField(form, "WarehouseId", _warehouseId);
                Ui.Field<TextBox>(form, "TxtPersonSearch").Text = "علی " + _tag;
                // An order date inside the session's fiscal year (the fixture's year may end before today;
                // the date box's mask is a hidden string here, so the date is set on the order itself).
                Ui.Field<Orders>(form, "order").DocDate = Session.Current.FiscalYearStartDate.AddDays(10);
                var rows = Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(form, "OrderDetailViewModels");
                var row = new OrderDetailViewModel();
                rows.Add(row);
                Ui.Call(form, "AddSelectedProductToViewModel", Picked(2, 7000), row);
                var saved = (Task<(bool Success, long orderId)>)Ui.Call(form, "SaveOrderData", false)!;
                Ui.Wait(saved);
                Assert.True(saved.Result.Success, string.Join(" | ", messages));
                orderId = saved.Result.orderId;

                // The order's "to invoice" command: the invoice form opens with the order's lines.
                Ui.Call(form, "StartSaleInvoice", null, null);
                FrmSaleInvoice? invoiceForm = null;
                Assert.True(Ui.PumpUntil(() => (invoiceForm = Application.OpenForms.OfType<FrmSaleInvoice>().FirstOrDefault()) != null
                    && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(invoiceForm, "_invoiceDetails").Count == 1), "invoice from the order did not open" + string.Join(" | ", messages));
                Ui.Wait((Task)Ui.Call(invoiceForm!, "SaveInvoiceAsync")!);
            }
        });
        NoError(messages);

        using var db = _app.CreateDbContext();
        var order = db.Orders.Include(o => o.OrderDetails).Single(o => o.Id == orderId);
        Assert.Equal(_customerId, order.PersonFloatAccountId);
        Assert.Equal(14000m, order.Amount);
        var invoice = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.OrderId == orderId);
        Assert.Equal(_customerId, invoice.PersonFloatAccountId);
        Assert.Equal(14000m, invoice.Amount);
    }

    [Fact] // job: a sale return is entered for a customer and saved with its stock and accounting documents
    public void Sale_return_is_saved()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreateSaleReturnInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<Invoices>(form, "_invoice").CompanyId > 0), "new return did not load" + string.Join(" | ", messages));
                Ui.Wait((Task)Ui.Call(form, "FindCustomerAsync", _customerCode)!);
                Ui.Wait((Task)Ui.Call(form, "FindWarehouseAsync", "S" + _tag)!);
                var lines = Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails");
                var detail = (InvoiceDetails)Ui.Call(form, "CreateInvoiceDetail", Picked(1, 1000))!;
                var task = _app.Services.GetRequiredService<IInvoiceService>().ConvertToViewModelAsync(detail, 1);
                Ui.Wait(task);
                lines.Add(task.Result);
                Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            }
        });
        NoError(messages);

        using var db = _app.CreateDbContext();
        var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 3);
        Assert.Equal(_warehouseId, saved.WarehouseId);
        Assert.Equal(1000m, saved.Amount);
        Assert.True(db.StockDocs.Any(s => s.InvoiceId == saved.Id));
    }

    // rule: each invoice kind has its own invoice type id and stock direction (1 in, 2 out)
    [Theory]
    [InlineData(AppEnums.InvoiceType.Sale, 1, 2)]
    [InlineData(AppEnums.InvoiceType.Purchase, 2, 1)]
    [InlineData(AppEnums.InvoiceType.SaleReturn, 3, 1)]
    [InlineData(AppEnums.InvoiceType.PurchaseReturn, 4, 2)]
    public void Invoice_kind_gives_its_type_and_stock_direction(AppEnums.InvoiceType type, long invoiceTypeId, long stockFlow)
    {
        var (typeId, stockFlowId, _) = InvoiceHelper.GetOperationTypeIds(type);
        Assert.Equal(invoiceTypeId, typeId);
        Assert.Equal(stockFlow, stockFlowId);
    }

    [Fact] // rule: an invoice without a number is refused; an edit of a missing invoice is refused
    public async Task Invoice_service_refuses_a_new_invoice_without_number_and_an_edit_of_a_missing_one()
    {
        var service = _app.Services.GetRequiredService<IInvoiceService>();
        var invoice = new Invoices { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, DocDate = DateTime.Today, DocNo = "" };
        var (ok, _, message) = await service.SaveInvoiceAsync(invoice, AppEnums.InvoiceType.Sale);
        Assert.False(ok);
        Assert.Equal("شماره سند وارد نشده است", message);

        invoice.Id = long.MaxValue - 1;
        (ok, _, message) = await service.SaveInvoiceAsync(invoice, AppEnums.InvoiceType.Sale, isEditMode: true);
        Assert.False(ok);
        Assert.Equal("فاکتور مورد نظر یافت نشد", message);
    }

    [Fact] // job: an order's maturity is calculated in FrmOrderMaturityCalculator (its suggestion) and saved with its rows
    public void Order_maturity_is_calculated_and_saved()
    {
        Orders order;
        using (var db = _app.CreateDbContext())
        {
            order = new Orders { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, DocNo = "O" + _tag, DocDate = DateTime.Today, Amount = 900_000, TotalAmount = 900_000, InsertedBy = _app.AdminId };
            db.Orders.Add(order);
            Save(db);
        }
        var messages = new List<string>();
        Ui.Run(() =>
        {
            // Message boxes are recorded and answered; the suggestion dialog is accepted with its defaults.
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (_, _) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f is FrmCustomMessageBox) messages.Add(f.Text + ": " + Ui.Field<string>(f, "_message"));
                    f.DialogResult = f is FrmCustomMessageBox ? DialogResult.Yes : DialogResult.OK;
                }
            };
            answer.Start();
            // As FrmOrderMaturitySelector's new command opens it.
            var form = new Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>(), order);
            form.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtTotal4").Text.Length > 0 && !Ui.Field<bool>(form, "aIe")), "calculator did not load");
            Ui.Call(form, "BtnAutoSuggest_Click", null, EventArgs.Empty);
            var confirm = Ui.Field<Button>(form, "btnConfirm");
            Assert.True(confirm.Enabled, string.Join(" | ", messages));
            confirm.PerformClick();
            Assert.True(Ui.PumpUntil(() => form.IsDisposed), "calculator not closed after save: " + string.Join(" | ", messages));
            answer.Stop();
        });
        Assert.Empty(messages);

        using var check = _app.CreateDbContext();
        var calculation = check.OrderMaturityCalculations.Include(c => c.OrderMaturityDetails).Single(c => c.OrderId == order.Id && c.IsActive);
        Assert.Equal(900_000m, calculation.OrderMaturityDetails.Sum(d => d.Amount));
        Assert.Equal(calculation.MaturityDays, check.Orders.Single(o => o.Id == order.Id).MaturityDays);
    }

    [Fact] // job: an open sale invoice is allocated to a received cheque in FrmSettlementAllocationManager and the allocation is saved
    public void Open_invoice_is_allocated_to_a_receipt_and_saved()
    {
        Invoices invoice;
        CheckRecs check;
        using (var db = _app.CreateDbContext())
        {
            invoice = new Invoices { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, InvoiceTypeId = (long)AppEnums.InvoiceType.Sale, DocNo = "A" + _tag, DocDate = DateTime.Today, TotalAmount = 500_000, PayableAmount = 500_000, InsertedBy = _app.AdminId };
            check = new CheckRecs { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, FloatAccountId = _customerId, CheckRecStatusTypeId = (long)AppEnums.CheckRecStatusEnum.Received, DocNo = "C" + _tag, DocDate = DateTime.Today, DueDate = DateTime.Today.AddDays(30), BankName = "B" + _tag, SerialNumber = "S" + _tag, Amount = 300_000, ShowInSettlement = true };
            db.AddRange(invoice, check);
            Save(db);
        }
        var messages = new List<string>();
        Ui.Run(() =>
        {
            // The amount dialog is confirmed with the amount it proposes (the cheque's 300,000); message boxes are recorded.
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (_, _) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f is FrmSettlementAllocationAmount) Ui.Field<Button>(f, "btnOk").PerformClick();
                    else { messages.Add(f.Text + " " + string.Join(" ", Ui.Descendants(f).Select(c => c.Text))); f.DialogResult = DialogResult.OK; }
                }
            };
            answer.Start();
            var form = FormFactory.CreateSettlementAllocationManager();
            form.Show();
            var invoices = Ui.Field<DataGridView>(form, "dgvInvoices");
            var sources = Ui.Field<DataGridView>(form, "dgvSources");
            DataGridViewRow? Row<T>(DataGridView grid, Func<T, bool> match) => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is T item && match(item));
            Assert.True(Ui.PumpUntil(() => Row<UnsettledInvoiceViewModel>(invoices, r => r.InvoiceId == invoice.Id) != null), "invoice not listed");
            var invoiceRow = Row<UnsettledInvoiceViewModel>(invoices, r => r.InvoiceId == invoice.Id)!;
            invoices.CurrentCell = invoiceRow.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Assert.True(Ui.PumpUntil(() => Row<UnusedSourceViewModel>(sources, r => r.SourceId == check.Id) != null), "cheque not listed");
            var sourceRow = Row<UnusedSourceViewModel>(sources, r => r.SourceId == check.Id)!;
            sources.CurrentCell = sourceRow.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            Ui.Field<Button>(form, "btnAllocate").PerformClick();
            // Saved, the invoice is listed again with the allocated amount settled.
            Assert.True(Ui.PumpUntil(() => Row<UnsettledInvoiceViewModel>(invoices, r => r.InvoiceId == invoice.Id && r.SettledAmount == 300_000m) != null), "allocation not shown: " + string.Join(" | ", messages));
            answer.Stop();
            form.Close();
        });
        Assert.Empty(messages);

        using var read = _app.CreateDbContext();
        var settlement = read.InvoiceSettlements.Single(x => x.InvoiceId == invoice.Id);
        Assert.Equal((check.Id, (long)AppEnums.InvoiceSettlementType.CheckReceipt, 300_000m), (settlement.SourceId, settlement.SourceTypeId, settlement.SettlementAmount));
        var saved = read.Invoices.Single(x => x.Id == invoice.Id);
        Assert.Equal(300_000m, saved.SettlementAmount);
        Assert.Equal((long)AppEnums.InvoiceSettlementStatus.PartiallySettled, saved.SettlementStatusId);
    }

    /// <summary>
    /// Answers message boxes with Yes/OK, recording their text, and cancels any other modal dialog
    /// (timer ticks run inside modal loops and Ui.PumpUntil).
    /// </summary>
    private static class Dialogs
    {
        public static IDisposable Answer(List<string> messages)
        {
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (handled.Contains(form) || !form.Visible || !form.Modal) continue;
                    handled.Add(form);
                    if (form is FrmCustomMessageBox)
                    {
                        messages.Add(form.Text + ": " + typeof(FrmCustomMessageBox).GetField("_message", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form));
                        form.DialogResult = DialogResult.Yes;
                    }
                    else
                    {
                        messages.Add("dialog: " + form.GetType().Name + " " + form.Text);
                        form.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            ThreadExceptionEventHandler onError = (s, e) => messages.Add("error: " + e.Exception);
            Application.ThreadException += onError;
            timer.Start();
            return new Stop(timer, () => Application.ThreadException -= onError);
        }

        private sealed class Stop : IDisposable
        {
            private readonly System.Windows.Forms.Timer _timer;
            private readonly Action _detach;
            public Stop(System.Windows.Forms.Timer timer, Action detach) => (_timer, _detach) = (timer, detach);
            public void Dispose() { _timer.Stop(); _timer.Dispose(); _detach(); }
        }
    }
}
