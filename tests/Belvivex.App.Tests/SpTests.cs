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
using Belvivex.App.ViewModels.Reports;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Sales and purchases (part sp) on the fixture's scratch database, through the part's own forms as
/// FormFactory builds them (the main window's menu commands call the same methods): a sale invoice, a
/// purchase invoice, a sale return and a purchase return each get two lines from the product picker and are
/// saved, listed, reopened, edited and deleted; a saved sale order becomes an invoice; the settlement panel
/// and the sales/purchases report show a saved invoice; an empty invoice is refused. The accounting document
/// types an invoice posts to are defined first, as a user defines them, and the picker's products get a
/// price and stock.
/// </summary>
[Collection("App")]
public class SpTests
{
    private readonly AppFixture _app;
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);
    private readonly long _customerId, _productId, _unitId, _warehouseId, _product2Id;
    private readonly string _customerCode, _productName;
    /// <summary>A date inside the session's fiscal year (the fixture's year may end before today).</summary>
    private readonly string _date = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate.AddDays(10));

    public SpTests(AppFixture app)
    {
        _app = app;
        using var db = _app.CreateDbContext();
        var type = new FloatAccountTypes { CompanyId = 1, Code = "S" + _tag, Name = "مشتریان " + _tag, IsActive = true };
        var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "S" + _tag, Name = "علی " + _tag, NationalCode = "N" + _tag, IsActive = true };
        var customer = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Person = person, Code = "S" + _tag, Name = "علی " + _tag, IsActive = true };
        var unit = new Units { Code = "S" + _tag, Name = "عدد " + _tag, IsActive = true };
        var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "S" + _tag, Name = "کالا " + _tag, Unit = unit, DefaultUnit = unit };
        var product2 = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "T" + _tag, Name = "کالای دوم " + _tag, Unit = unit, DefaultUnit = unit };
        var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "S" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
        var priceType = new PriceTypes { Code = "S" + _tag, Name = "فروش " + _tag, IsActive = true };
        db.AddRange(customer, product, product2, warehouse, priceType);
        Save(db);
        (_customerId, _productId, _unitId, _warehouseId, _product2Id) = (customer.Id, product.Id, unit.Id, warehouse.Id, product2.Id);
        (_customerCode, _productName) = (customer.Code, product.Name);
        // The pickers' prices (the settings' default price type) and the warehouse's stock of both products.
        AppSettingsHolder.CurrentSettings.DefaultPriceTypeId = priceType.Id;
        db.AddRange(new ProductPrices { ProductId = product.Id, UnitId = unit.Id, PriceTypeId = priceType.Id, Price = 1000, StartDate = DateTime.Today, IsActive = true },
            new ProductPrices { ProductId = product2.Id, UnitId = unit.Id, PriceTypeId = priceType.Id, Price = 500, StartDate = DateTime.Today, IsActive = true },
            new Inventory { CompanyId = 1, BranchId = 1, WarehouseId = warehouse.Id, ProductId = product.Id, Quantity = 100, LastUpdateDateTime = DateTime.Now },
            new Inventory { CompanyId = 1, BranchId = 1, WarehouseId = warehouse.Id, ProductId = product2.Id, Quantity = 100, LastUpdateDateTime = DateTime.Now });
        Save(db);

        // The document types the invoice service posts to, each with a debit line on the invoice's person
        // and a credit line on a sales/purchase account, both from the payable amount.
        var debit = new ChartOfAccounts { Code = "SD" + _tag, Key = "KSD" + _tag, Name = "دریافتنی " + _tag, Level = 1, FullPath = "SD" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        var credit = new ChartOfAccounts { Code = "SC" + _tag, Key = "KSC" + _tag, Name = "فروش " + _tag, Level = 1, FullPath = "SC" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        db.AddRange(debit, credit);
        Save(db);
        foreach (var code in new[] { AppEnums.SystemDocType.SalesInvoice, AppEnums.SystemDocType.PurchaseInvoice, AppEnums.SystemDocType.SalesReturnInvoice, AppEnums.SystemDocType.PurchaseReturnInvoice })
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
        Assert.False(messages.Any(m => m.StartsWith("خطا") || m.StartsWith("Error") || m.StartsWith("هشدار") || m.StartsWith("error:") || m.StartsWith("dialog:")), string.Join(" | ", messages));

    private static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(target, value);

    [Fact] // job: a sale invoice with two picked lines is saved (number, totals, stock and accounting documents), listed, reopened, edited and deleted
    public void Sale_invoice_is_saved_listed_reopened_edited_and_deleted()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages, (_productId, 3), (_product2Id, 2)))
            {
                var form = FormFactory.CreateSaleInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0, 60000), "new invoice did not load" + string.Join(" | ", messages));
                // The customer and warehouse pickers' results, as their dialogs hand them to the form.
                SetField(form, "_customerId", _customerId);
                SetField(form, "_warehouseId", _warehouseId);
                Ui.Field<MaskedTextBox>(form, "mskTxtPersianDate").Text = _date;
                Ui.Field<Button>(form, "buttonWizard").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails").Count == 2), "lines not picked" + string.Join(" | ", messages));
                Ui.Wait((Task)Ui.Call(form, "SaveInvoiceAsync")!);
            }
        });
        NoError(messages);

        long invoiceId;
        using (var db = _app.CreateDbContext())
        {
            var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 1);
            invoiceId = saved.Id;
            Assert.Equal(4000m, saved.Amount);
            Assert.False(string.IsNullOrEmpty(saved.DocNo));
            Assert.Equal(2, saved.InvoiceDetails.Count);
            Assert.True(db.StockDocs.Any(s => s.InvoiceId == invoiceId));
            AssertPosted(db, invoiceId, AppEnums.SystemDocType.SalesInvoice, 4000m);
        }

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // Listed, and reopened for editing from the list; one quantity changed.
                var list = FormFactory.CreateSaleInvoiceListForm();
                list.Show();
                SelectInList(list, "baseToolbar", "DGV", "LoadData", 0, invoiceId);
                Ui.Field<BaseToolbar>(list, "baseToolbar").BtnEdit.PerformClick();
                FrmSaleInvoice? form = null;
                Assert.True(Ui.PumpUntil(() => (form = Application.OpenForms.OfType<FrmSaleInvoice>().FirstOrDefault()) != null
                    && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails").Count == 2), "invoice did not reopen" + string.Join(" | ", messages));
                Assert.Equal(_customerId, Ui.Field<long>(form!, "_customerId"));
                // The grid shows the line; 5 typed into its quantity cell (was 3).
                var grid = Ui.Field<DataGridView>(form!, "dgDetail");
                var line = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells[ConstantStrings.ProductCode].Value, "S" + _tag));
                Assert.Equal(new object[] { _productName, 3m, 3000m }, new[] { ConstantStrings.UserProductName, ConstantStrings.UserQuantity, ConstantStrings.UserAmount }.Select(c => line.Cells[c].Value));
                grid.CurrentCell = line.Cells[ConstantStrings.UserQuantity];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl!.Text = "5";
                Assert.True(grid.EndEdit());
                Ui.Wait((Task)Ui.Call(form!, "SaveInvoiceAsync")!);
                NoError(messages);
                using (var db = _app.CreateDbContext())
                {
                    Assert.Equal(6000m, db.Invoices.Single(i => i.Id == invoiceId).Amount);
                    AssertPosted(db, invoiceId, AppEnums.SystemDocType.SalesInvoice, 6000m);
                }

                // Deleted from the list.
                SelectInList(list, "baseToolbar", "DGV", "LoadData", 0, invoiceId);
                Ui.Field<BaseToolbar>(list, "baseToolbar").BtnDelete.PerformClick();
                Assert.True(Ui.PumpUntil(() => { using var db = _app.CreateDbContext(); return !db.Invoices.Any(i => i.Id == invoiceId); }), "invoice not deleted" + string.Join(" | ", messages));
                list.Close();
            }
        });
        NoError(messages);
        using var check = _app.CreateDbContext();
        Assert.False(check.StockDocs.Any(s => s.InvoiceId == invoiceId));
        Assert.False(check.AccDocs.Any(a => a.SourceId == invoiceId && a.AccDocTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.SalesInvoice)));
    }

    [Fact] // job: a clerk whose role grants price changes but not discounts types a new unit price into a sale invoice line; the discount stays locked
    public void Clerk_with_price_permission_types_a_line_price()
    {
        // The seeded permission, granted through a role as the role form grants it.
        var admin = Session.PermissionService;
        Session.SetPermissionService(_app.NonAdministratorWith(PermissionKeys.InvoiceDetailPriceUpdateAccess));
        var messages = new List<string>();
        try
        {
            Ui.Run(() =>
            {
                using (Dialogs.Answer(messages, (_productId, 3)))
                {
                    var form = FormFactory.CreateSaleInvoiceForm(0, true);
                    form.Show();
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0, 60000), "new invoice did not load" + string.Join(" | ", messages));
                    SetField(form, "_customerId", _customerId);
                    SetField(form, "_warehouseId", _warehouseId);
                    Ui.Field<Button>(form, "buttonWizard").PerformClick();
                    var grid = Ui.Field<DataGridView>(form, "dgDetail");
                    Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells[ConstantStrings.UserProductName].Value, _productName))), "line not picked" + string.Join(" | ", messages));
                    var line = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells[ConstantStrings.UserProductName].Value, _productName));
                    grid.CurrentCell = line.Cells[ConstantStrings.UserUnitPrice];
                    Assert.True(grid.BeginEdit(true), "the unit price is locked");
                    grid.EditingControl!.Text = "900";
                    Assert.True(grid.EndEdit());
                    Assert.Equal(900m, line.Cells[ConstantStrings.UserUnitPrice].Value);
                    grid.CurrentCell = line.Cells[ConstantStrings.UserPriceDiscount];
                    Assert.False(grid.BeginEdit(true), "the discount is open");
                    form.Close();
                }
            });
        }
        finally
        {
            Session.SetPermissionService(admin);
        }
        NoError(messages);
    }

    /// <summary>The invoice's accounting document, written from the document configuration: the amount on the person's debit and on the account's credit.</summary>
    private static void AssertPosted(DBContext db, long invoiceId, AppEnums.SystemDocType type, decimal amount)
    {
        var doc = db.AccDocs.Single(a => a.SourceId == invoiceId && a.AccDocTypeId == AccDocTypeCache.TryGetId(type));
        var lines = db.AccDocDetails.Where(d => d.AccDocId == doc.Id).ToList();
        Assert.Equal(2, lines.Count);
        Assert.Equal(amount, lines.Sum(l => l.Debit));
        Assert.Equal(amount, lines.Sum(l => l.Credit));
    }

    /// <summary>
    /// In a list as the menu opens it: the fiscal year's dates and the invoice kind chosen, the list loaded and the
    /// invoice's row made the current one.
    /// </summary>
    private static void SelectInList(Form list, string toolbarName, string gridName, string load, int kind, long invoiceId)
    {
        var toolbar = Ui.Field<BaseToolbar>(list, toolbarName);
        var grid = Ui.Field<DataGridView>(list, gridName);
        Ui.PumpUntil(() => false, 1500);
        toolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
        toolbar.TxtToDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
        toolbar.CmbSelectType.SelectedIndex = kind;
        Ui.Wait((Task)Ui.Call(list, load)!);
        DataGridViewRow? row = null;
        Assert.True(Ui.PumpUntil(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r =>
            Equals(r.DataBoundItem?.GetType().GetProperty("Id")?.GetValue(r.DataBoundItem), invoiceId))) != null), "invoice not listed");
        grid.CurrentCell = row!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
    }

    [Fact] // job: a purchase invoice with two picked lines is saved (stock and accounting documents), listed, reopened, edited and deleted
    public void Purchase_invoice_is_saved_listed_reopened_edited_and_deleted()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages, (_productId, 4), (_product2Id, 2)))
            {
                var form = FormFactory.CreatePurchaseInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => !string.IsNullOrEmpty(Ui.Field<Invoices>(form, "_invoice").DocNo) && Ui.Field<TextBox>(form, "cmbInvoiceType").Text.Length > 0, 60000), "new purchase invoice did not load" + string.Join(" | ", messages));
                // The person typed by code; the warehouse the form takes is the first active one, set here to the test's.
                Ui.Field<TextBox>(form, "txtCustomerID").Text = _customerCode;
                Ui.Wait((Task)Ui.Call(form, "LoadPersonByCodeAsync")!);
                Assert.Equal("علی " + _tag, Ui.Field<TextBox>(form, "txtCustomerName").Text);
                Ui.Field<Invoices>(form, "_invoice").WarehouseId = _warehouseId;
                Ui.Field<MaskedTextBox>(form, "mtxtDate").Text = _date;
                Ui.Field<Button>(form, "btnSalesPlans").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails").Count == 2), "lines not picked" + string.Join(" | ", messages));
                Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            }
        });
        NoError(messages);

        long invoiceId;
        string docNo;
        using (var db = _app.CreateDbContext())
        {
            var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 2);
            (invoiceId, docNo) = (saved.Id, saved.DocNo);
            Assert.Equal(5000m, saved.Amount);
            Assert.Equal(2, saved.InvoiceDetails.Count);
            Assert.True(db.StockDocs.Any(s => s.InvoiceId == invoiceId));
            AssertPosted(db, invoiceId, AppEnums.SystemDocType.PurchaseInvoice, 5000m);
        }

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var list = FormFactory.CreatePurchaseInvoiceListForm();
                list.Show();
                SelectInList(list, "_baseToolbar", "dataGridView", "LoadPurchaseInvoicesAsync", 0, invoiceId);
                Assert.Equal(docNo, Ui.Field<DataGridView>(list, "dataGridView").CurrentRow!.Cells["DocNo"].Value);
                Ui.Field<BaseToolbar>(list, "_baseToolbar").BtnEdit.PerformClick();
                FrmPurchaseInvoice? form = null;
                Assert.True(Ui.PumpUntil(() => (form = Application.OpenForms.OfType<FrmPurchaseInvoice>().FirstOrDefault()) != null
                    && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails").Count == 2), "purchase invoice did not reopen" + string.Join(" | ", messages));
                Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form!, "_invoiceDetails").First(l => l.ProductId == _productId).Quantity = 6;
                Ui.Wait((Task)Ui.Call(form!, "SaveAsync")!);
                NoError(messages);
                using (var db = _app.CreateDbContext())
                    AssertPosted(db, invoiceId, AppEnums.SystemDocType.PurchaseInvoice, 7000m);

                SelectInList(list, "_baseToolbar", "dataGridView", "LoadPurchaseInvoicesAsync", 0, invoiceId);
                Ui.Field<BaseToolbar>(list, "_baseToolbar").BtnDelete.PerformClick();
                Assert.True(Ui.PumpUntil(() => { using var db = _app.CreateDbContext(); return !db.Invoices.Any(i => i.Id == invoiceId); }), "purchase invoice not deleted" + string.Join(" | ", messages));
                list.Close();
            }
        });
        NoError(messages);
        using var check = _app.CreateDbContext();
        Assert.False(check.StockDocs.Any(s => s.InvoiceId == invoiceId));
    }

    [Fact] // job: a sale order is saved in FrmSaleOrder, turned into a sale invoice that points back at it, viewed from its list with its lines' codes and names and turned into an invoice again, and edited from its list and saved
    public void Sale_order_is_saved_and_turned_into_an_invoice()
    {
        var messages = new List<string>();
        long orderId = 0;
        // An order's "to invoice" command: the invoice form opens with the order's lines and is saved.
        void ToInvoice(Action command)
        {
            var before = Application.OpenForms.OfType<FrmSaleInvoice>().ToList();
            command();
            FrmSaleInvoice? invoiceForm = null;
            Assert.True(Ui.PumpUntil(() => (invoiceForm = Application.OpenForms.OfType<FrmSaleInvoice>().FirstOrDefault(f => !before.Contains(f))) != null
                && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(invoiceForm, "_invoiceDetails").Count == 2), "invoice from the order did not open" + string.Join(" | ", messages));
            Assert.Equal(_productName, Ui.Field<DataGridView>(invoiceForm!, "dgDetail").Rows[0].Cells[ConstantStrings.UserProductName].Value);
            Ui.Field<MaskedTextBox>(invoiceForm!, "mskTxtPersianDate").Text = _date;
            Ui.Wait((Task)Ui.Call(invoiceForm!, "SaveInvoiceAsync")!);
            invoiceForm!.Close();
        }
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreateSaleOrderForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtDocNo").Text.Length > 0, 60000), "new order did not load" + string.Join(" | ", messages));
                // The customer as the person picker hands it (the search box stays empty), and the warehouse.
                SetField(form, "PersonFloatAccountId", _customerId);
                SetField(form, "WarehouseId", _warehouseId);
                // An order date inside the session's fiscal year (the fixture's year may end before today;
                // the date box's mask is a hidden string here, so the date is set on the order itself).
                Ui.Field<Orders>(form, "order").DocDate = Session.Current.FiscalYearStartDate.AddDays(10);
                // Two rows added, each filled with a picked product.
                var rows = Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(form, "OrderDetailViewModels");
                foreach (var picked in new[] { Picked(2, 7000), Picked(1, 3000) })
                {
                    Ui.Field<Button>(form, "BtnAddRow").PerformClick();
                    Assert.True(Ui.PumpUntil(() => rows.Count > 0 && rows[rows.Count - 1].ProductId == 0), "row not added");
                    Ui.Call(form, "AddSelectedProductToViewModel", picked, rows[rows.Count - 1]);
                }
                // The grid shows the picked lines.
                var grid = Ui.Field<DataGridView>(form, "DgvProductsServices");
                Assert.Equal(new object[] { _productName, 2m, 7000m }, new[] { "colProductName", "colQuantity", "colPrice" }.Select(c => grid.Rows[0].Cells[c].Value));
                var saved = (Task<(bool Success, long orderId)>)Ui.Call(form, "SaveOrderData", false)!;
                Ui.Wait(saved);
                Assert.True(saved.Result.Success, string.Join(" | ", messages));
                orderId = saved.Result.orderId;

                ToInvoice(() => Ui.Call(form, "StartSaleInvoice", null, null));
            }
        });
        NoError(messages);

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // Viewed from the order list: each line shows its product's code and name.
                var list = FormFactory.CreateSaleOrderListForm();
                list.Show();
                var listGrid = Ui.Field<DataGridView>(list, "DGV");
                FrmSaleOrder Reopen(Func<BaseToolbar, Button> command)
                {
                    DataGridViewRow? row = null;
                    Ui.PumpUntil(() => false, 1000); // the list reloads when an order form closes
                    Assert.True(Ui.PumpUntil(() => (row = listGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as SaleOrderListRow)?.Id == orderId)) != null), "order not listed");
                    listGrid.CurrentCell = row!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    var open = Application.OpenForms.OfType<FrmSaleOrder>().ToList();
                    command(Ui.Field<BaseToolbar>(list, "baseToolbar")).PerformClick();
                    FrmSaleOrder? reopened = null;
                    Assert.True(Ui.PumpUntil(() => (reopened = Application.OpenForms.OfType<FrmSaleOrder>().FirstOrDefault(f => !open.Contains(f)
                        && Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(f, "OrderDetailViewModels").Count == 2)) != null), "order did not reopen" + string.Join(" | ", messages));
                    return reopened!;
                }
                var view = Reopen(t => t.BtnView);
                Assert.Equal(new object[] { "S" + _tag, _productName, "S" + _tag, _productName }, Ui.Field<DataGridView>(view, "DgvProductsServices").Rows
                    .Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells["colCode"].Value, r.Cells["colProductName"].Value }));
                // The viewed order's "to invoice" command saves it again and opens the invoice form.
                ToInvoice(() => Ui.Field<BaseToolbar>(view, "ToolBarOrder").BtnToInvoice.PerformClick());
                NoError(messages);

                // Edited from the list: the first line's quantity typed in the grid, and the order saved.
                var edit = Reopen(t => t.BtnEdit);
                Ui.Field<DataGridView>(edit, "DgvProductsServices").Rows[0].Cells["colQuantity"].Value = 3m;
                var saved = (Task<(bool Success, long orderId)>)Ui.Call(edit, "SaveOrderData", false)!;
                Ui.Wait(saved);
                Assert.True(saved.Result.Success, string.Join(" | ", messages));
                edit.Close();
                list.Close();
            }
        });
        NoError(messages);

        using var db = _app.CreateDbContext();
        var order = db.Orders.Include(o => o.OrderDetails).Single(o => o.Id == orderId);
        Assert.Equal(_customerId, order.PersonFloatAccountId);
        Assert.Equal(24000m, order.Amount);
        Assert.Equal(new[] { 3m, 1m }, order.OrderDetails.OrderBy(d => d.SortIndex).Select(d => d.Quantity));
        // One invoice from the new order, one from the order viewed again.
        var invoices = db.Invoices.Where(i => i.OrderId == orderId).ToList();
        Assert.Equal(2, invoices.Count);
        Assert.All(invoices, i => Assert.Equal((_customerId, 17000m), (i.PersonFloatAccountId, i.Amount)));
    }

    [Fact] // rule: a clerk whose role grants order discounts but not the global settings clicks a sale order line's discount cell; it stays locked
    public void Clerk_without_global_settings_cannot_edit_an_order_discount()
    {
        var admin = Session.PermissionService;
        Session.SetPermissionService(_app.NonAdministratorWith("EditSaleOrderProductDiscount"));
        var messages = new List<string>();
        try
        {
            Ui.Run(() =>
            {
                using (Dialogs.Answer(messages))
                {
                    var form = FormFactory.CreateSaleOrderForm(0, true);
                    form.Show();
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtDocNo").Text.Length > 0, 60000), "new order did not load" + string.Join(" | ", messages));
                    var rows = Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(form, "OrderDetailViewModels");
                    Ui.Field<Button>(form, "BtnAddRow").PerformClick();
                    Assert.True(Ui.PumpUntil(() => rows.Count > 0), "row not added");
                    Ui.Call(form, "AddSelectedProductToViewModel", Picked(2, 7000), rows[0]);
                    // The discount percent cell clicked: refused, and the cell does not open for typing.
                    var grid = Ui.Field<DataGridView>(form, "DgvProductsServices");
                    grid.CurrentCell = grid.Rows[0].Cells["colDiscountPercent"];
                    Ui.Call(form, "Dgv_CellClick", grid, new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, 0));
                    Assert.True(Ui.PumpUntil(() => messages.Count > 0, 3000), "no refusal shown");
                    Assert.False(grid.BeginEdit(true), "the discount is open");
                    form.Close();
                }
            });
        }
        finally
        {
            Session.SetPermissionService(admin);
        }
        Assert.Contains(messages, m => m.EndsWith("شما مجوز ویرایش این ستون را ندارید"));
    }

    /// <summary>Stock of the product in warehouse 1, the warehouse the order's product picker offers.</summary>
    private void StockWarehouseOne(long productId)
    {
        using var db = _app.CreateDbContext();
        db.Inventory.Add(new Inventory { CompanyId = 1, BranchId = 1, WarehouseId = 1, ProductId = productId, Quantity = 100, LastUpdateDateTime = DateTime.Now });
        Save(db);
    }

    /// <summary>A saved order of the customer (one line: 2 of the product at the given price), opened for edit as its list opens it.</summary>
    private (FrmSaleOrder Form, long OrderId) OpenSavedOrder(List<string> messages, decimal price = 1000)
    {
        var order = new Orders { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, DocNo = "E" + _tag, DocDate = Session.Current.FiscalYearStartDate.AddDays(10), Amount = 2 * price, TotalAmount = 2 * price, InsertedBy = _app.AdminId };
        using (var db = _app.CreateDbContext())
        {
            db.OrderDetails.Add(new OrderDetails { Order = order, CompanyId = 1, BranchId = 1, FiscalYearId = order.FiscalYearId, ProductId = _productId, UnitId = _unitId, MainUnitId = _unitId, Quantity = 2, CalculatedQuantity = 2, UnitPrice = price, Amount = 2 * price, TotalAmount = 2 * price });
            Save(db);
        }
        var form = FormFactory.CreateSaleOrderForm(order.Id, false);
        form.Show();
        Assert.True(Ui.PumpUntil(() => Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(form, "OrderDetailViewModels").Count == 1, 60000), "order did not open" + string.Join(" | ", messages));
        return (form, order.Id);
    }

    [Fact] // job: in an order opened for edit, Enter in the person box opens the person picker; cancelled, the order then saved is the same order, not a second one
    public void Order_saved_after_a_cancelled_person_pick_stays_one_order()
    {
        var messages = new List<string>();
        long orderId = 0, savedId = 0;
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                (var form, orderId) = OpenSavedOrder(messages);
                var person = Ui.Field<TextBox>(form, "TxtPersonSearch");
                person.Text = "علی";
                Ui.Call(form, "TxtPersonSearch_KeyDown", person, new KeyEventArgs(Keys.Enter));
                Assert.True(Ui.PumpUntil(() => messages.Any(m => m.Contains("FrmPersonSelection"))), "person picker did not open" + string.Join(" | ", messages));
                Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtDocNo").Text != "E" + _tag, 2000); // the picker's cancel handled
                var saved = (Task<(bool Success, long orderId)>)Ui.Call(form, "SaveOrderData", false)!;
                Ui.Wait(saved);
                Assert.True(saved.Result.Success, string.Join(" | ", messages));
                savedId = saved.Result.orderId;
                form.Close();
            }
        });
        Assert.Equal(orderId, savedId);
        using var db = _app.CreateDbContext();
        Assert.Equal(new[] { "E" + _tag }, db.Orders.Where(o => o.PersonFloatAccountId == _customerId && !o.IsDelete).Select(o => o.DocNo).ToArray());
    }

    [Fact] // job: the new-order command of an order opened for edit opens a new, empty order in its place
    public void New_order_command_opens_an_empty_order()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var (form, _) = OpenSavedOrder(messages);
                var open = Application.OpenForms.OfType<FrmSaleOrder>().ToList();
                Ui.Field<BaseToolbar>(form, "ToolBarOrder").BtnAdd.PerformClick();
                FrmSaleOrder? fresh = null;
                Assert.True(Ui.PumpUntil(() => (fresh = Application.OpenForms.OfType<FrmSaleOrder>().FirstOrDefault(f => !open.Contains(f))) != null
                    && Ui.Field<TextBox>(fresh, "TxtDocNo").Text.Length > 0, 60000), "no order opened" + string.Join(" | ", messages));
                Assert.Equal("---", Ui.Field<TextBox>(fresh!, "TxtOrderId").Text);
                Assert.Empty(Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(fresh!, "OrderDetailViewModels"));
                fresh!.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: an order opened for edit with its lines cleared is refused by "to invoice"; a line added again, "to invoice" saves the order and opens the invoice with that line
    public void Order_refused_for_invoice_becomes_one_once_a_line_is_added()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var (form, _) = OpenSavedOrder(messages);
                var rows = Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(form, "OrderDetailViewModels");
                var toInvoice = Ui.Field<BaseToolbar>(form, "ToolBarOrder").BtnToInvoice;
                Ui.Field<Button>(form, "BtnClear").PerformClick();
                toInvoice.PerformClick();
                Assert.True(Ui.PumpUntil(() => messages.Any(m => m.EndsWith("هیچ کالایی در فاکتور وارد نشده است"))), "empty order not refused" + string.Join(" | ", messages));
                Ui.Field<Button>(form, "BtnAddRow").PerformClick();
                Assert.True(Ui.PumpUntil(() => rows.Count == 1), "row not added");
                Ui.Call(form, "AddSelectedProductToViewModel", Picked(3, 1000), rows[0]);
                var before = Application.OpenForms.OfType<FrmSaleInvoice>().ToList();
                toInvoice.PerformClick();
                FrmSaleInvoice? invoiceForm = null;
                Assert.True(Ui.PumpUntil(() => (invoiceForm = Application.OpenForms.OfType<FrmSaleInvoice>().FirstOrDefault(f => !before.Contains(f))) != null
                    && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(invoiceForm, "_invoiceDetails").Count == 1), "invoice of the order did not open" + string.Join(" | ", messages));
                invoiceForm!.Close();
            }
        });
    }

    [Fact] // job: F3 in the product box of a new order with no line yet opens the product picker; the picked product has no line to fill and no error comes up
    public void Product_picked_with_F3_on_an_order_without_lines_raises_no_error()
    {
        StockWarehouseOne(_productId);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages, (_productId, 1)))
            {
                var form = FormFactory.CreateSaleOrderForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtDocNo").Text.Length > 0, 60000), "new order did not load" + string.Join(" | ", messages));
                var search = Ui.Field<TextBox>(form, "TxtProductSearch");
                Ui.Call(form, "TxtProductSearch_KeyDown", search, new KeyEventArgs(Keys.F3));
                form.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: in an order opened for edit, a click on the product name of a row other than the current one picks a product into that row
    public void Product_picked_from_a_row_name_cell_fills_that_row()
    {
        StockWarehouseOne(_product2Id);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages, (_product2Id, 1)))
            {
                var (form, _) = OpenSavedOrder(messages);
                var rows = Ui.Field<System.ComponentModel.BindingList<OrderDetailViewModel>>(form, "OrderDetailViewModels");
                var grid = Ui.Field<DataGridView>(form, "DgvProductsServices");
                Ui.Field<Button>(form, "BtnAddRow").PerformClick();
                Assert.True(Ui.PumpUntil(() => rows.Count == 2), "row not added");
                grid.CurrentCell = grid.Rows[0].Cells["colQuantity"];
                var cell = grid.GetCellDisplayRectangle(grid.Columns["colProductName"]!.Index, 1, false);
                Ui.Call(form, "Dgv_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
                Assert.True(Ui.PumpUntil(() => rows[1].ProductId != 0), "no product picked" + string.Join(" | ", messages));
                Assert.Equal(new[] { _productId, _product2Id }, rows.Select(r => r.ProductId));
                form.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: the view button of an order opened for edit opens the account statement of the order's customer
    public void Order_view_button_opens_the_customer_statement()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var (form, _) = OpenSavedOrder(messages);
                Ui.Field<BaseToolbar>(form, "ToolBarOrder").BtnView.PerformClick();
                var statement = Application.OpenForms.OfType<FrmAccountStatement>().Single();
                var account = Ui.Field<BaseToolbar>(statement, "BaseTopToolbarControl").TxtSelectedFloatAccountName;
                Assert.True(Ui.PumpUntil(() => account.Text.Length > 0), "statement shows no account" + string.Join(" | ", messages));
                Assert.Equal("S" + _tag + " - علی " + _tag, account.Text);
                statement.Close();
                form.Close();
            }
        });
    }

    [Fact] // job: an order of free goods (price 0) saved with card payment records no payment, and the form says so rather than reporting it recorded
    public void Card_payment_not_recorded_is_not_reported_as_recorded()
    {
        using (var db = _app.CreateDbContext())
        {
            db.CashDesks.Add(new CashDesks { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountId = _customerId, Code = "K" + _tag, Name = "صندوق " + _tag, Description = "", IsActive = true });
            Save(db);
        }
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var (form, _) = OpenSavedOrder(messages, price: 0);
                Ui.Field<MaskedTextBox>(Ui.DateMask(form, "TxtDate"), "TxtDate").Text = _date;
                Ui.Field<Button>(form, "applyButton").PerformClick();
                Assert.True(Ui.PumpUntil(() => messages.Any(m => m.Contains("پرداخت با کارت"))), "no payment message" + string.Join(" | ", messages));
                form.Close();
            }
        });
        Assert.Contains(messages, m => m.EndsWith("پرداخت با کارت ثبت نشد؛ برای دریافت وجه بعدا اقدام کنید"));
    }

    [Fact] // job: a sale return with two picked lines (code, name, main quantity, unit and amounts shown, new and reopened) is saved, listed, reopened, edited and deleted
    public void Sale_return_is_saved_listed_reopened_edited_and_deleted()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages, (_productId, 1), (_product2Id, 2)))
            {
                var form = FormFactory.CreateSaleReturnInvoiceForm(0, true);
                form.Show();
                // The user waits for the load's spinner to go: its end sets today's date and disables the product button.
                Assert.True(Ui.PumpUntil(() => Ui.Field<Invoices>(form, "_invoice").CompanyId > 0 && !Ui.Descendants(form).OfType<LoadingSpinner>().Any()), "new return did not load" + string.Join(" | ", messages));
                Ui.Wait((Task)Ui.Call(form, "FindCustomerAsync", _customerCode)!);
                Ui.Wait((Task)Ui.Call(form, "FindWarehouseAsync", "S" + _tag)!);
                Ui.Field<MaskedTextBox>(form, "TxtDocDateJalali").Text = _date;
                Ui.Field<Button>(form, "BtnProductSelectionDialog").PerformClick();
                var lines = Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails");
                Assert.True(Ui.PumpUntil(() => lines.Count == 2), "lines not picked" + string.Join(" | ", messages));
                // The picked lines reach the grid with their amounts.
                Assert.Equal(new[] { 1000m, 1000m }, lines.Select(l => l.NetAmount));
                Assert.Equal("2,000", Ui.Field<Label>(form, "LblTotalNet").Text);
                ReturnGridShowsLine(form);
                Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            }
        });
        NoError(messages);

        long invoiceId;
        using (var db = _app.CreateDbContext())
        {
            var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 3);
            invoiceId = saved.Id;
            Assert.Equal(_warehouseId, saved.WarehouseId);
            Assert.Equal(2000m, saved.Amount);
            Assert.True(db.StockDocs.Any(s => s.InvoiceId == invoiceId));
            AssertPosted(db, invoiceId, AppEnums.SystemDocType.SalesReturnInvoice, 2000m);
        }

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var list = FormFactory.CreateSaleInvoiceListForm();
                list.Show();
                SelectInList(list, "baseToolbar", "DGV", "LoadData", 1, invoiceId);
                Ui.Field<BaseToolbar>(list, "baseToolbar").BtnEdit.PerformClick();
                FrmSaleReturnInvoice? form = null;
                Assert.True(Ui.PumpUntil(() => (form = Application.OpenForms.OfType<FrmSaleReturnInvoice>().FirstOrDefault(f => !Ui.Field<bool>(f, "_isReadOnly"))) != null
                    && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetails").Count == 2), "return did not reopen" + string.Join(" | ", messages));
                ReturnGridShowsLine(form!);
                Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form!, "_invoiceDetails").First(l => l.ProductId == _productId).Quantity = 3;
                Ui.Wait((Task)Ui.Call(form!, "SaveAsync")!);
                NoError(messages);
                using (var db = _app.CreateDbContext())
                    AssertPosted(db, invoiceId, AppEnums.SystemDocType.SalesReturnInvoice, 4000m);

                SelectInList(list, "baseToolbar", "DGV", "LoadData", 1, invoiceId);
                Ui.Field<BaseToolbar>(list, "baseToolbar").BtnDelete.PerformClick();
                Assert.True(Ui.PumpUntil(() => { using var db = _app.CreateDbContext(); return !db.Invoices.Any(i => i.Id == invoiceId); }), "return not deleted" + string.Join(" | ", messages));
                foreach (var open in Application.OpenForms.OfType<Form>().Where(f => f is FrmSaleReturnInvoice || f == list).ToList()) open.Close();
            }
        });
        NoError(messages);
    }

    /// <summary>The return's grid shows the first product's line: code, name, main quantity, unit and gross amount.</summary>
    private void ReturnGridShowsLine(Form form)
    {
        var line = Ui.Field<DataGridView>(form, "DgvInvoice").Rows.Cast<DataGridViewRow>()
            .Single(r => Equals(r.Cells[ModelMetadata.ProductsServices.CodingCode.Name].Value, "S" + _tag));
        Assert.Equal(new object[] { _productName, 1m, "عدد " + _tag, 1000m }, new[] { ModelMetadata.ProductsServices.Name, ModelMetadata.InvoiceDetails.CountMain,
            ModelMetadata.ProductsServices.Unit, ModelMetadata.InvoiceDetails.GrossAmount }.Select(c => line.Cells[c.Name].Value));
    }

    [Fact] // job: a purchase return with two picked lines is saved, listed, reopened, edited and deleted
    public void Purchase_return_is_saved_listed_reopened_edited_and_deleted()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages, (_productId, 2), (_product2Id, 2)))
            {
                var form = FormFactory.CreatePurchaseReturnInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<MaskedTextBox>(form, "txtPersianDate").Text.Length > 0 && Ui.Field<Invoices>(form, "objInvoiceToSave").CompanyId > 0), "new purchase return did not load" + string.Join(" | ", messages));
                // The person typed by code; the warehouse the form starts with, set to the test's.
                Ui.Field<TextBox>(form, "txtPersonReference").Text = _customerCode;
                Ui.Wait((Task)Ui.Call(form, "LoadPersonByCodeAsync")!);
                SetField(form, "_warehouseId", _warehouseId);
                Ui.Field<MaskedTextBox>(form, "txtPersianDate").Text = _date;
                Ui.Field<Button>(form, "btnEditProduct").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetailsBindingList").Count == 2), "lines not picked" + string.Join(" | ", messages));
                Ui.Wait((Task)Ui.Call(form, "SaveAsync", true)!);
            }
        });
        NoError(messages);

        long invoiceId;
        using (var db = _app.CreateDbContext())
        {
            var saved = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.PersonFloatAccountId == _customerId && i.InvoiceTypeId == 4);
            invoiceId = saved.Id;
            Assert.Equal(3000m, saved.Amount);
            Assert.True(db.StockDocs.Any(s => s.InvoiceId == invoiceId));
            AssertPosted(db, invoiceId, AppEnums.SystemDocType.PurchaseReturnInvoice, 3000m);
        }

        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var list = FormFactory.CreatePurchaseInvoiceListForm();
                list.Show();
                SelectInList(list, "_baseToolbar", "dataGridView", "LoadPurchaseInvoicesAsync", 1, invoiceId);
                Ui.Field<BaseToolbar>(list, "_baseToolbar").BtnEdit.PerformClick();
                FrmPurchaseReturnInvoice? form = null;
                Assert.True(Ui.PumpUntil(() => (form = Application.OpenForms.OfType<FrmPurchaseReturnInvoice>().FirstOrDefault()) != null
                    && Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetailsBindingList").Count == 2), "purchase return did not reopen" + string.Join(" | ", messages));
                Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form!, "_invoiceDetailsBindingList").First(l => l.ProductId == _productId).Quantity = 3;
                Ui.Wait((Task)Ui.Call(form!, "SaveAsync", true)!);
                NoError(messages);
                using (var db = _app.CreateDbContext())
                    AssertPosted(db, invoiceId, AppEnums.SystemDocType.PurchaseReturnInvoice, 4000m);

                SelectInList(list, "_baseToolbar", "dataGridView", "LoadPurchaseInvoicesAsync", 1, invoiceId);
                Ui.Field<BaseToolbar>(list, "_baseToolbar").BtnDelete.PerformClick();
                Assert.True(Ui.PumpUntil(() => { using var db = _app.CreateDbContext(); return !db.Invoices.Any(i => i.Id == invoiceId); }), "purchase return not deleted" + string.Join(" | ", messages));
                list.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: a price typed digit by digit into the reopened purchase return's grid is grouped by thousands as it grows (1,500 then 15,000)
    public async Task Price_typed_in_the_purchase_return_grid_is_grouped_as_it_grows()
    {
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.PurchaseReturn, 1);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreatePurchaseReturnInvoiceForm(invoice.Id, false);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<System.ComponentModel.BindingList<InvoiceDetailViewModel>>(form, "_invoiceDetailsBindingList").Count == 1), "purchase return did not open" + string.Join(" | ", messages));
                var grid = Ui.Field<DataGridView>(form, "dataGridViewInvoiceDetails");
                grid.CurrentCell = grid.Rows[0].Cells[nameof(InvoiceDetailViewModel.UnitPrice)];
                Assert.True(grid.BeginEdit(true), "price cell not editable");
                var box = (TextBox)grid.EditingControl!;
                box.Text = "";
                var shown = new List<string>();
                foreach (var digit in "15000")
                {
                    // Each key adds its digit at the caret, at the end of the text.
                    box.SelectionStart = box.Text.Length;
                    box.SelectedText = digit.ToString();
                    shown.Add(box.Text);
                }
                Assert.Equal(new[] { "1", "15", "150", "1,500", "15,000" }, shown);
                grid.CancelEdit();
                form.Close();
            }
        });
        NoError(messages);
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

    /// <summary>An invoice of one line of the first product, saved through the invoice service (the arrangement of the jobs below).</summary>
    private async Task<Invoices> SavedInvoiceAsync(AppEnums.InvoiceType type, decimal quantity)
    {
        var invoice = Invoice("", _date, 1);
        await _app.Services.GetRequiredService<IInvoiceService>().FillInvoiceHeaderForNewInvoiceAsync(invoice, _warehouseId, type);
        invoice.PersonFloatAccountId = _customerId;
        invoice.DocDate = DateTimeHelper.ToGregorianDate(_date);
        invoice.InvoiceDetails.Single().Quantity = quantity;
        var (ok, _, message) = await _app.Services.GetRequiredService<IInvoiceService>().SaveInvoiceAsync(invoice, type);
        Assert.True(ok, message);
        return invoice;
    }

    private Invoices Invoice(string docNo, string date, int lines) => new()
    {
        CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId,
        DocNo = docNo, DocDate = DateTimeHelper.ToGregorianDate(date),
        InvoiceDetails = Enumerable.Range(0, lines).Select(_ => new InvoiceDetails
        {
            CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, ProductId = _productId, UnitId = _unitId, MainUnitId = _unitId, Quantity = 1, UnitPrice = 1000, Description = string.Empty
        }).ToList()
    };

    [Fact] // job: the settlement panel opens from the sale list on a saved invoice, with the invoice and its balance
    public async Task Settlement_panel_opens_on_a_saved_invoice()
    {
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 2);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var list = FormFactory.CreateSaleInvoiceListForm();
                list.Show();
                SelectInList(list, "baseToolbar", "DGV", "LoadData", 0, invoice.Id);
                Ui.Field<BaseToolbar>(list, "baseToolbar").BtnInvoiceSettlement.PerformClick();
                FrmInvoiceSettlementPanel? panel = null;
                Assert.True(Ui.PumpUntil(() => (panel = Application.OpenForms.OfType<FrmInvoiceSettlementPanel>().FirstOrDefault()) != null
                    && Ui.Field<TextBox>(panel, "txtInvoiceNo").Text == invoice.DocNo && Ui.Field<TextBox>(panel, "txtRemainingBalance").Text.Length > 0), "settlement panel did not load" + string.Join(" | ", messages));
                Assert.Equal("2,000", Ui.Field<TextBox>(panel!, "txtInvoiceAmount").Text);
                Assert.Equal("2,000", Ui.Field<TextBox>(panel!, "txtRemainingBalance").Text);
                panel!.Close();
                list.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: a settlement printed in the settlement panel prints its accounting document; deleted, it goes with that document and the invoice keeps what its remaining settlements give
    public async Task Settlement_deleted_in_the_panel_updates_the_invoice()
    {
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 2);
        InvoiceSettlements receipt;
        AccDocs receiptDoc;
        using (var db = _app.CreateDbContext())
        {
            // A receipt of 1,500 with its accounting document (as FrmInvoiceSettlement saves it) and a cheque of 500: settled.
            InvoiceSettlements Settlement(AppEnums.InvoiceSettlementType type, decimal amount) => new() { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, InvoiceId = invoice.Id, SourceTypeId = (long)type, SettlementAmount = amount, DocNo = "D" + _tag, DocDate = DateTime.Today, EffectiveDate = DateTime.Today };
            db.InvoiceSettlements.AddRange(receipt = Settlement(AppEnums.InvoiceSettlementType.Receipt, 1500), Settlement(AppEnums.InvoiceSettlementType.CheckReceipt, 500));
            Save(db);
            db.AccDocs.Add(receiptDoc = new AccDocs { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, AccDocTypeId = AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoiceReceipt), SourceId = receipt.Id, DocNo = "A" + _tag, DocDate = DateTime.Today });
            // The accounting-document report's default template (an empty one shows the report's data).
            using (var template = new MemoryStream()) { new FastReport.Report().Save(template); db.PrintTemplates.Add(new PrintTemplates { RelatedFormName = "FrmAccDocList", Name = "T" + _tag, Data = template.ToArray(), IsDefault = true }); }
            var saved = db.Invoices.Single(i => i.Id == invoice.Id);
            (saved.SettlementAmount, saved.SettlementStatusId) = (2000m, (long)AppEnums.InvoiceSettlementStatus.FullySettled);
            Save(db);
        }
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var panel = FormFactory.CreateInvoiceSettlementPanel(invoice.Id);
                panel.Show();
                var grid = Ui.Field<DataGridView>(panel, "datagridviewInvec");
                DataGridViewRow? row = null;
                Assert.True(Ui.PumpUntil(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.DataBoundItem?.GetType().GetProperty("Id")!.GetValue(r.DataBoundItem), receipt.Id))) != null), "settlements not listed");
                grid.CurrentCell = row!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                Ui.Field<ToolStripMenuItem>(panel, "چاپسندتسویهToolStripMenuItem").PerformClick();
                Assert.True(Ui.PumpUntil(() => messages.Any(m => m.StartsWith("printed: "))), "nothing printed: " + string.Join(" | ", messages));
                Assert.Contains("printed: " + receiptDoc.DocNo, messages);
                Ui.Field<ToolStripMenuItem>(panel, "حذفسندتسویهToolStripMenuItem").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(panel, "txtPaidAmount").Text == "500"), "not deleted: " + string.Join(" | ", messages));
                panel.Close();
            }
        });
        NoError(messages);
        using var check = _app.CreateDbContext();
        var updated = check.Invoices.Single(i => i.Id == invoice.Id);
        Assert.Equal((500m, (long)AppEnums.InvoiceSettlementStatus.PartiallySettled), (updated.SettlementAmount ?? 0, updated.SettlementStatusId));
        Assert.False(check.AccDocs.Any(a => a.SourceId == receipt.Id && a.AccDocTypeId == AccDocTypeCache.TryGetId(AppEnums.SystemDocType.InvoiceReceipt)));
    }

    [Fact] // job: a transfer settlement opens for edit from the settlement panel's edit button, with its number, and stays open
    public async Task Transfer_settlement_opens_for_edit_from_the_panel()
    {
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 2);
        InvoiceSettlements transfer;
        using (var db = _app.CreateDbContext())
        {
            db.InvoiceSettlements.Add(transfer = new InvoiceSettlements { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, InvoiceId = invoice.Id, SourceTypeId = (long)AppEnums.InvoiceSettlementType.Transfer, SettlementAmount = 700, DocNo = "T" + _tag, DocDate = DateTime.Today, EffectiveDate = DateTime.Today });
            Save(db);
        }
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var panel = FormFactory.CreateInvoiceSettlementPanel(invoice.Id);
                panel.Show();
                var grid = Ui.Field<DataGridView>(panel, "datagridviewInvec");
                DataGridViewRow? row = null;
                Assert.True(Ui.PumpUntil(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.DataBoundItem?.GetType().GetProperty("Id")!.GetValue(r.DataBoundItem), transfer.Id))) != null), "settlement not listed");
                // The row's edit button clicked.
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["Edit"].Index, row!.Index) });
                FrmInvoiceSettlement? edit = null;
                Assert.True(Ui.PumpUntil(() => (edit = Application.OpenForms.OfType<FrmInvoiceSettlement>().FirstOrDefault()) != null && Ui.Field<TextBox>(edit, "txtDoc").Text == transfer.DocNo), "settlement did not open: " + string.Join(" | ", messages));
                Ui.PumpUntil(() => false, 1500);
                Assert.False(edit!.IsDisposed, "the edit form closed: " + string.Join(" | ", messages));
                edit.Close();
                panel.Close();
            }
        });
        Assert.Empty(messages);
    }

    [Fact] // job: a double-click on an invoice in the unsettled invoices list opens that invoice once
    public async Task Unsettled_invoice_opens_once_on_double_click()
    {
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 2);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // As the sales reports panel opens it.
                var list = new FrmOverdueInvoices(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>(), _app.Services.GetRequiredService<Belvivex.App.Modules.PrintModule.Services.IReportService>());
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "DgvData");
                DataGridViewRow? row = null;
                Assert.True(Ui.PumpUntil(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is FrmOverdueInvoices.UnsettledInvoiceViewModel i && i.InvoiceId == invoice.Id)) != null), "invoice not listed: " + string.Join(" | ", messages));
                var before = Application.OpenForms.OfType<FrmSaleInvoice>().ToList();
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(grid, new object[] { new DataGridViewCellEventArgs(row!.Cells.Cast<DataGridViewCell>().First(c => c.Visible).ColumnIndex, row.Index) });
                Assert.True(Ui.PumpUntil(() => Application.OpenForms.OfType<FrmSaleInvoice>().Except(before).Any()), "invoice did not open: " + string.Join(" | ", messages));
                Ui.PumpUntil(() => false, 1500);
                var opened = Application.OpenForms.OfType<FrmSaleInvoice>().Except(before).ToList();
                opened.ForEach(f => f.Close());
                list.Close();
                Assert.Single(opened);
            }
        });
        NoError(messages);
    }

    [Fact] // job: the sales and purchases detail report (its menu item) lists the lines of the saved sale and purchase invoices
    public async Task Sales_and_purchases_report_shows_the_saved_invoices()
    {
        var sale = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 3);
        var purchase = await SavedInvoiceAsync(AppEnums.InvoiceType.Purchase, 7);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var report = new Belvivex.App.Forms.Reports.SP.FrmSpReportDetail(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>());
                report.Show();
                Ui.PumpUntil(() => false, 1500);
                // The fiscal year's Persian year, as the report's year picker hands it.
                SetField(report, "selectedYears", new List<int> { int.Parse(_date.Substring(0, 4)) });
                Ui.Wait((Task)Ui.Call(report, "LoadReportAsync")!);
                // The report opens on purchases; the user then picks sales.
                IEnumerable<SpReportDetailViewModel> Rows() => Ui.Field<DataGridView>(report, "dgvReport").DataSource as IEnumerable<SpReportDetailViewModel> ?? [];
                Assert.Contains(Rows(), r => r.InvoiceId == purchase.Id && r.Quantity == 7 && r.Amount == 7000m);
                Ui.Field<ComboBox>(report, "cboOperationType").SelectedValue = (long)AppEnums.InvoiceType.Sale;
                Assert.True(Ui.PumpUntil(() => Rows().Any(r => r.InvoiceId == sale.Id && r.Quantity == 3 && r.Amount == 3000m)), "sale not shown" + string.Join(" | ", messages));
                report.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: the persons' settlement maturity report (its menu item) shows the customer's purchases under debt and, the settlement type switched to claim, the sales
    public async Task Settlement_maturity_report_follows_the_settlement_type()
    {
        var sale = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 3);
        var purchase = await SavedInvoiceAsync(AppEnums.InvoiceType.Purchase, 7);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var report = new Belvivex.App.Forms.Reports.SP.FrmPrsSettleMaturityReport(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>());
                report.Show();
                Ui.PumpUntil(() => false, 1500);
                // The fiscal year's Persian year, as the report's year picker hands it.
                SetField(report, "_selectedFiscalYears", new List<int> { int.Parse(_date.Substring(0, 4)) });
                var grid = Ui.Field<DataGridView>(report, "grdInvoicesSummary");
                object? Amount() => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Cells["Id"].Value, _customerId))?.Cells["ReceivableAmount"].Value;
                // The report opens on debt; the user then picks claim.
                Ui.Wait((Task)Ui.Call(report, "LoadInvoicesAsync")!);
                Assert.True(Ui.PumpUntil(() => Equals(Amount(), purchase.PayableAmount)), "purchase not shown under debt: " + Amount() + string.Join(" | ", messages));
                Ui.Field<ComboBox>(report, "cmbOperationType").SelectedValue = "Deposit";
                Assert.True(Ui.PumpUntil(() => Equals(Amount(), sale.PayableAmount)), "sale not shown under claim: " + Amount() + string.Join(" | ", messages));
                report.Close();
            }
        });
        NoError(messages);
    }

    [Fact] // job: an empty sale invoice is not saved; the form shows the validation's own message, not a database error
    public void Empty_sale_invoice_is_refused_with_the_forms_message()
    {
        var messages = new List<string>();
        string docNo = "";
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                var form = FormFactory.CreateSaleInvoiceForm(0, true);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0, 60000), "new invoice did not load" + string.Join(" | ", messages));
                docNo = Ui.Field<TextBox>(form, "txtCode").Text;
                Ui.Field<Button>(form, "btnConfirm").PerformClick();
                Assert.True(Ui.PumpUntil(() => messages.Count > 0), "no message");
                form.Close();
            }
        });
        Assert.EndsWith(": لطفا مشتری را انتخاب کنید", Assert.Single(messages));
        using var db = _app.CreateDbContext();
        Assert.False(db.Invoices.Any(i => i.DocNo == docNo && i.InvoiceTypeId == 1));
    }

    [Fact] // rule: the save refuses what the invoice validation refuses (no number, no lines, a date outside the fiscal year) and an edit of a missing invoice
    public async Task Invoice_service_refuses_invalid_invoices_and_an_edit_of_a_missing_one()
    {
        var service = _app.Services.GetRequiredService<IInvoiceService>();
        async Task<string?> Refused(Invoices invoice, bool edit = false)
        {
            var (ok, _, message) = await service.SaveInvoiceAsync(invoice, AppEnums.InvoiceType.Sale, edit);
            Assert.False(ok);
            return message;
        }

        Assert.Equal("شماره سند وارد نشده است", await Refused(Invoice("", _date, 1)));
        Assert.Equal("فاکتور باید حداقل یک قلم داشته باشد", await Refused(Invoice("X" + _tag, _date, 0)));
        Assert.StartsWith("تاریخ فاکتور باید بین", await Refused(Invoice("X" + _tag, DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate.AddDays(5)), 1)));
        var missing = Invoice("X" + _tag, _date, 1);
        missing.Id = long.MaxValue - 1;
        Assert.Equal("فاکتور مورد نظر یافت نشد", await Refused(missing, edit: true));
    }

    [Fact] // rule: of two copies of a saved invoice loaded for edit, the one saved second (on the older version) is refused and the first edit is kept
    public async Task Older_copy_of_an_edited_invoice_is_refused()
    {
        var service = _app.Services.GetRequiredService<IInvoiceService>();
        var saved = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 1);
        var first = await service.LoadInvoiceAsync(saved.Id);
        var second = await service.LoadInvoiceAsync(saved.Id);
        first.InvoiceDetails.Single().Quantity = 2;
        var (ok, _, message) = await service.SaveInvoiceAsync(first, AppEnums.InvoiceType.Sale, isEditMode: true);
        Assert.True(ok, message);
        second.InvoiceDetails.Single().Quantity = 5;
        (ok, _, _) = await service.SaveInvoiceAsync(second, AppEnums.InvoiceType.Sale, isEditMode: true);
        Assert.False(ok, "the older copy was saved over the newer edit");
        using var db = _app.CreateDbContext();
        var stored = db.Invoices.Include(i => i.InvoiceDetails).Single(i => i.Id == saved.Id);
        Assert.Equal(2m, stored.InvoiceDetails.Single().Quantity);
        Assert.Equal(2, stored.UpdateVersion);
    }

    [Fact] // job: an order's maturity is calculated in FrmOrderMaturityCalculator (a manual row and its suggestion, no row over the total) and saved with its rows; opened for edit, its suggestions are rejected; a customer who owes is a debtor
    public async Task Order_maturity_is_calculated_and_saved()
    {
        Orders order;
        using (var db = _app.CreateDbContext())
        {
            order = new Orders { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, DocNo = "O" + _tag, DocDate = DateTime.Today, Amount = 900_000, TotalAmount = 900_000, InsertedBy = _app.AdminId };
            db.Orders.Add(order);
            Save(db);
        }
        var messages = new List<string>();
        var offered = new List<string>();
        // Message boxes are recorded and answered; the suggestion dialog is given 2 documents (30 days apart) and a
        // 45-day target, the add-row dialog (its first box the amount, what it offers recorded) 300,000.
        System.Windows.Forms.Timer Answer()
        {
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (_, _) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f is FrmCustomMessageBox) messages.Add(f.Text + ": " + Ui.Field<string>(f, "_message"));
                    else if (f.Controls.OfType<TextBox>().FirstOrDefault() is { } amount) { offered.Add(amount.Text); amount.Text = "300000"; }
                    else if (f.Controls.OfType<NumericUpDown>().ToList() is { Count: 3 } numbers) (numbers[0].Value, numbers[2].Value) = (2, 45);
                    f.DialogResult = f is FrmCustomMessageBox ? DialogResult.Yes : DialogResult.OK;
                }
            };
            answer.Start();
            return answer;
        }
        // As FrmOrderMaturitySelector's new command opens it.
        Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator NewCalculator()
        {
            var form = new Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>(), order);
            form.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtTotal4").Text.Length > 0 && !Ui.Field<bool>(form, "aIe")), "calculator did not load");
            return form;
        }
        Ui.Run(() =>
        {
            var answer = Answer();
            var form = NewCalculator();
            // A manual row, then the suggestion for the rest (the manual row stays; together they cover the order at
            // 45 days, ±3), then a manual row again: nothing is left, so none is added.
            Ui.Field<Button>(form, "btnAddFirst").PerformClick();
            Assert.Equal(new[] { 300_000m }, MaturityAmounts(form));
            Ui.Field<Button>(form, "btnAddSecond").PerformClick();
            var rows = Ui.Field<DataGridView>(form, "dgvItems").Rows.Cast<DataGridViewRow>().ToList();
            Assert.Equal(new[] { 300_000m, 300_000m, 300_000m }, MaturityAmounts(form));
            Assert.InRange(rows.Sum(r => (decimal)r.Cells["WeightedDays"].Value) / rows.Sum(r => (decimal)r.Cells["Amount"].Value), 42m, 48m);
            Ui.Field<Button>(form, "btnAddFirst").PerformClick();
            var confirm = Ui.Field<Button>(form, "btnConfirm");
            Assert.True(confirm.Enabled, string.Join(" | ", messages));
            confirm.PerformClick();
            Assert.True(Ui.PumpUntil(() => form.IsDisposed), "calculator not closed after save: " + string.Join(" | ", messages));
            answer.Stop();
        });
        Assert.Equal(new[] { "MessageTitleInformation: NoRemainingToCalculate" }, messages);
        messages.Clear();

        using var check = _app.CreateDbContext();
        var calculation = check.OrderMaturityCalculations.Include(c => c.OrderMaturityDetails).Single(c => c.OrderId == order.Id && c.IsActive);
        Assert.Equal(900_000m, calculation.OrderMaturityDetails.Sum(d => d.Amount));
        Assert.Equal(calculation.MaturityDays, check.Orders.Single(o => o.Id == order.Id).MaturityDays);
        // Each row's weight (amount x days) is stored, computed by the database.
        Assert.All(calculation.OrderMaturityDetails, d => Assert.Equal(d.Amount * d.DaysDifference, d.WeightedDays));

        // Opened again as the user does: the order's maturity list (as the sale order opens it), review.
        var shown = new List<(decimal Amount, int Days, decimal Weight)>();
        var average = "";
        Ui.Run(() =>
        {
            using var selector = new Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturitySelector(_app.Services.GetRequiredService<IDbContextFactory<DBContext>>(), _app.Services.GetRequiredService<Belvivex.App.Modules.PrintModule.Services.IReportService>(), order.Id);
            selector.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<DataGridView>(selector, "dgvMaturity").Rows.Count == 1), "calculation not listed");
            Ui.Field<ToolStripButton>(selector, "tsbReview").PerformClick();
            Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator? review = null;
            Assert.True(Ui.PumpUntil(() => (review = Application.OpenForms.OfType<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator>().FirstOrDefault()) != null
                && Ui.Field<DataGridView>(review, "dgvItems").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) == calculation.OrderMaturityDetails.Count), "review did not open");
            shown = Ui.Field<DataGridView>(review!, "dgvItems").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((decimal)r.Cells["Amount"].Value, (int)r.Cells["DaysDiff"].Value, (decimal)r.Cells["WeightedDays"].Value)).ToList();
            average = Ui.Field<TextBox>(review!, "txtSummary3").Text;
            review!.Close();

            // Opened for edit: rejecting the suggestions drops the suggestion's rows and keeps the manual row.
            using (Dialogs.Answer(messages))
            {
                Ui.Field<ToolStripButton>(selector, "tsbEdit").PerformClick();
                Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator? edit = null;
                Assert.True(Ui.PumpUntil(() => (edit = Application.OpenForms.OfType<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator>().FirstOrDefault(f => f != review)) != null
                    && MaturityAmounts(edit).Count == 3 && !Ui.Field<bool>(edit, "aIe")), "calculation did not open for edit" + string.Join(" | ", messages));
                Ui.Field<Button>(edit!, "btnRefreshGrid").PerformClick();
                Assert.Equal(new[] { 300_000m }, MaturityAmounts(edit!));
                edit!.Close();
            }
        });
        NoError(messages);
        Assert.All(shown, r => Assert.Equal(r.Amount * r.Days, r.Weight));
        Assert.Contains(shown, r => r.Weight > 0);
        Assert.Equal(((int)Math.Floor(shown.Sum(r => r.Weight) / shown.Sum(r => r.Amount))).ToString(), average);

        // A customer who owes (a posted sale invoice before the order): the debtor box is checked and add-row offers
        // the order with the debt.
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 3);
        var debtor = false;
        Ui.Run(() =>
        {
            var answer = Answer();
            using var form = NewCalculator();
            debtor = Ui.Field<CheckBox>(form, "chkCurrentFlag").Checked;
            Ui.Field<Button>(form, "btnAddFirst").PerformClick();
            answer.Stop();
        });
        Assert.True(debtor);
        Assert.Equal((900_000m + invoice.PayableAmount).ToString("#,0"), offered.Last());
    }

    [Fact] // job: an order's maturity calculator shows "no calculation" while nothing is spread, and "balanced" when its saved rows covering the order are opened for edit
    public void Order_maturity_status_follows_the_spread_amount()
    {
        var order = new Orders { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, DocNo = "Q" + _tag, DocDate = DateTime.Today, Amount = 500_000, TotalAmount = 500_000, InsertedBy = _app.AdminId };
        using (var db = _app.CreateDbContext())
        {
            db.Orders.Add(order);
            Save(db);
        }
        var factory = _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();
        var statuses = new List<string>();
        Ui.Run(() =>
        {
            // The add-row dialog is given the whole order amount; message boxes are answered.
            using var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (_, _) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f.Controls.OfType<TextBox>().FirstOrDefault() is { } amount) amount.Text = "500000";
                    f.DialogResult = f is FrmCustomMessageBox ? DialogResult.Yes : DialogResult.OK;
                }
            };
            answer.Start();
            // New, then opened for edit once saved (as the maturity list's edit command opens it).
            Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator Open(OrderMaturityCalculations? saved)
            {
                var form = new Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator(factory, order, saved);
                form.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtTotal4").Text.Length > 0 && !Ui.Field<bool>(form, "aIe")), "calculator did not load");
                statuses.Add(Ui.Field<Label>(form, "lblSection").Text);
                return form;
            }
            var form = Open(null);
            Ui.Field<Button>(form, "btnAddFirst").PerformClick();
            Ui.Field<Button>(form, "btnConfirm").PerformClick();
            Assert.True(Ui.PumpUntil(() => form.IsDisposed), "calculator not closed after save");
            using var db = _app.CreateDbContext();
            Open(db.OrderMaturityCalculations.Single(c => c.OrderId == order.Id && c.IsActive)).Close();
            answer.Stop();
        });
        Assert.Equal(new[] { "NoCalculation", "MaturityBalancedStatus" }, statuses);
    }

    private static List<decimal> MaturityAmounts(Form calculator) =>
        Ui.Field<DataGridView>(calculator, "dgvItems").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (decimal)r.Cells["Amount"].Value).ToList();

    [Fact] // job: an invoice's maturity calculation, saved from the sale list's maturity command, opens again with each row's weight and the saved average
    public async Task Invoice_maturity_calculation_opens_again_with_its_weights()
    {
        var invoice = await SavedInvoiceAsync(AppEnums.InvoiceType.Sale, 3);
        using (var db = _app.CreateDbContext())
        {
            // 1,000 paid 10 days and 2,000 paid 25 days after the invoice: weights 10,000 and 50,000, average 20 days.
            InvoiceSettlements Settlement(int days, decimal amount) => new() { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, InvoiceId = invoice.Id, SourceTypeId = (long)AppEnums.InvoiceSettlementType.Receipt, SettlementAmount = amount, DocNo = "M" + _tag, DocDate = invoice.DocDate, EffectiveDate = invoice.DocDate.AddDays(days) };
            db.InvoiceSettlements.AddRange(Settlement(10, 1000), Settlement(25, 2000));
            Save(db);
        }
        var messages = new List<string>();
        var shown = new List<(decimal Amount, int Days, decimal Weight)>();
        var average = "";
        Ui.Run(() =>
        {
            // The calculator is a dialog: new, it is saved as it shows its rows; opened again, its rows are read and it is closed.
            var saved = new HashSet<Form>();
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (_, _) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f is FrmCustomMessageBox) { messages.Add(f.Text + ": " + Ui.Field<string>(f, "_message")); f.DialogResult = DialogResult.Yes; }
                    if (f is not Belvivex.App.Forms.sp.InvoicePaymentMaturity.FrmInvoiceMaturityCalculator calculator || !Ui.Field<Button>(calculator, "btnCalculate").Enabled) continue;
                    var grid = Ui.Field<DataGridView>(calculator, "gridView");
                    if (grid.Rows.Count != 2) continue;
                    if (!Ui.Field<bool>(calculator, "_isNewMode"))
                    {
                        shown = grid.Rows.Cast<DataGridViewRow>().Select(r => ((decimal)r.Cells["Amount"].Value, (int)r.Cells["DaysDiff"].Value, (decimal)r.Cells["Weight"].Value)).ToList();
                        average = Ui.Field<TextBox>(calculator, "txtTotalWeight").Text;
                        calculator.Close();
                    }
                    else if (saved.Add(calculator)) Ui.Field<Button>(calculator, "btnCalculate").PerformClick();
                }
            };
            answer.Start();
            var list = FormFactory.CreateSaleInvoiceListForm();
            list.Show();
            SelectInList(list, "baseToolbar", "DGV", "LoadData", 0, invoice.Id);
            Ui.Field<BaseToolbar>(list, "baseToolbar").BtnPaymentMaturityCalculate.PerformClick();
            Belvivex.App.Forms.sp.InvoicePaymentMaturity.FrmInvoiceMaturitySelector? selector = null;
            Assert.True(Ui.PumpUntil(() => (selector = Application.OpenForms.OfType<Belvivex.App.Forms.sp.InvoicePaymentMaturity.FrmInvoiceMaturitySelector>().FirstOrDefault()) != null), "maturity list did not open");
            Ui.Field<BaseToolbar>(selector!, "toolbar").BtnAdd.PerformClick();
            Assert.True(Ui.PumpUntil(() => Ui.Field<DataGridView>(selector!, "dgvCalculations").Rows.Count == 1, 60000), "calculation not saved: " + string.Join(" | ", messages));
            Ui.Field<BaseToolbar>(selector!, "toolbar").BtnEdit.PerformClick();
            Assert.True(Ui.PumpUntil(() => average.Length > 0, 60000), "calculation did not open again: " + string.Join(" | ", messages));
            answer.Stop();
            selector!.Close();
            list.Close();
        });
        Assert.Equal(new[] { "انجام شد: محاسبه سررسید جدید ثبت شد" }, messages);
        Assert.Equal(new[] { (1000m, 10, 10_000m), (2000m, 25, 50_000m) }, shown);
        Assert.Equal(20m.ToString("N1"), average);
        using var check = _app.CreateDbContext();
        Assert.Equal(new decimal?[] { 10_000m, 50_000m }, check.InvoiceMaturityDetails.Where(d => d.InvoiceMaturityCalculation!.InvoiceId == invoice.Id).OrderBy(d => d.Id).Select(d => d.WeightedDays).ToArray());
    }

    [Fact] // job: an open sale invoice is allocated to a received cheque in FrmSettlementAllocationManager (a returned cheque is not offered) and the allocation is saved
    public void Open_invoice_is_allocated_to_a_receipt_and_saved()
    {
        Invoices invoice;
        CheckRecs check, returned;
        using (var db = _app.CreateDbContext())
        {
            invoice = new Invoices { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, WarehouseId = _warehouseId, PersonFloatAccountId = _customerId, InvoiceTypeId = (long)AppEnums.InvoiceType.Sale, DocNo = "A" + _tag, DocDate = DateTime.Today, TotalAmount = 500_000, PayableAmount = 500_000, InsertedBy = _app.AdminId };
            check = new CheckRecs { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, FloatAccountId = _customerId, CheckRecStatusTypeId = (long)AppEnums.CheckRecStatusEnum.Received, DocNo = "C" + _tag, DocDate = DateTime.Today, DueDate = DateTime.Today.AddDays(30), BankName = "B" + _tag, SerialNumber = "S" + _tag, Amount = 300_000, ShowInSettlement = true };
            // A cheque the bank returned pays nothing and is not offered.
            returned = new CheckRecs { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, FloatAccountId = _customerId, CheckRecStatusTypeId = (long)AppEnums.CheckRecStatusEnum.BankReturned, DocNo = "R" + _tag, DocDate = DateTime.Today, DueDate = DateTime.Today.AddDays(30), BankName = "B" + _tag, SerialNumber = "R" + _tag, Amount = 200_000, ShowInSettlement = true };
            db.AddRange(invoice, check, returned);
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
            Assert.Null(Row<UnusedSourceViewModel>(sources, r => r.SourceId == returned.Id));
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
        public static IDisposable Answer(List<string> messages, params (long ProductId, decimal Quantity)[] picks)
        {
            var handled = new HashSet<Form>();
            var seen = new Dictionary<Form, DateTime>();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (handled.Contains(form) || !form.Visible) continue;
                    // The picker may be shown as a dialog or over its disabled owner (FormDialogHelper).
                    if (form is FrmSpProductSelector picker)
                    {
                        // The user checks each product once its row is listed, types its quantity and confirms.
                        var products = Ui.Field<DataGridView>(picker, "dgvProducts").Rows.Cast<DataGridViewRow>().ToList();
                        if (!picks.All(p => products.Any(r => Equals(r.Cells["ColProductId"].Value, p.ProductId))))
                        {
                            // A picker that never lists the products is given up (its load failed).
                            if (!seen.ContainsKey(form)) seen[form] = DateTime.UtcNow;
                            if (DateTime.UtcNow - seen[form] < TimeSpan.FromSeconds(30)) continue;
                            handled.Add(form);
                            messages.Add("dialog: " + form.GetType().Name + " listed no products");
                            form.DialogResult = DialogResult.Cancel;
                            form.Close();
                            continue;
                        }
                        handled.Add(form);
                        foreach (var (productId, quantity) in picks)
                        {
                            Ui.Call(picker, "DgvProducts_CellClick", picker, new DataGridViewCellEventArgs(0, products.First(r => Equals(r.Cells["ColProductId"].Value, productId)).Index));
                            Ui.Field<DataGridView>(picker, "dgvSelected").Rows.Cast<DataGridViewRow>().Last().Cells["ColQuantity"].Value = quantity;
                        }
                        Ui.Field<Button>(picker, "btnOk").PerformClick();
                        continue;
                    }
                    if (!form.Modal) continue;
                    handled.Add(form);
                    if (form is FrmCustomMessageBox)
                    {
                        messages.Add(form.Text + ": " + typeof(FrmCustomMessageBox).GetField("_message", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form));
                        form.DialogResult = DialogResult.Yes;
                    }
                    else if (form is FastReport.Preview.PreviewForm)
                    {
                        // A print preview: the number of its report's main row is what was printed.
                        var main = Ui.Field<FastReport.Report>(form, "_report").GetDataSource("MainData")?.Table;
                        messages.Add("printed: " + (main?.Columns.Contains("DocNo") == true && main.Rows.Count > 0 ? main.Rows[0]["DocNo"] : null));
                        form.DialogResult = DialogResult.Cancel;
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
