/*
 * Integration tests that drive the stock and cheque forms and services against the collection's
 * shared scratch database, then read the database back to check stock, documents and statuses.
 * Each test seeds its own rows through helpers (SeedProduct, SeedBoxOf12, SeedCheques,
 * StockDocAsync) whose codes carry a per-instance tag. It runs the UI inside Ui.Run and checks
 * results through fresh contexts. Forms are shown, their private fields are set by reflection
 * where a picker would fill them, and their private methods are called directly. Dialogs.Answer
 * runs a timer that answers every modal box or picker while the UI is pumped. Tests that switch
 * off accounting config rows or swap the permission service restore them in finally blocks,
 * because the database and the session are shared across the collection.
 */
using System.Reflection;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.stk;
using Belvivex.App.Forms.stk.CostPrice;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.ViewModels;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Tests;

/// <summary>
/// Stock (part stk) and cheques (part chk) on the fixture's scratch database, through the parts' forms as
/// FormFactory builds them (the main window's menu commands call the same methods) and their services as
/// Program registers them: a stock receipt and an issue are saved, listed, reopened, edited and deleted; an
/// inventory count and an inventory shift are saved and move the stock; cost prices are computed and stored;
/// a received cheque is registered for an invoice, listed, deposited and cleared in the bank; paid cheques are
/// saved, listed, and passed or returned from their list; a cheque book added in its list gets its pages. Picker
/// dialogs are stood in for by setting what they hand to the form, or answered with a row; message boxes are
/// answered Yes/OK.
/// </summary>
[Collection("App")]
public class StockChequeTests
{
    /// <summary>
    /// The collection fixture. Its Services, context factory and admin id are shared by every test
    /// class in the "App" collection, so rows seeded here stay in the database for the other tests.
    /// </summary>
    private readonly AppFixture _app;
    /// <summary>
    /// Six hex characters of a fresh GUID, made per test instance. xUnit builds a new instance for
    /// each test. The tag is appended to every seeded code, name and doc number, so rows from
    /// different tests on the shared database are told apart and can be found again by their text.
    /// </summary>
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);
    private static readonly DateTime InYear = new(2025, 8, 1); // 1404/05/10, inside the fixture's fiscal year

    /// <summary>
    /// xUnit injects the collection fixture through this constructor.
    /// </summary>
    public StockChequeTests(AppFixture app) => _app = app;

    /// <summary>
    /// Resolved from the fixture's container on each use. Forms built directly here (FrmMain, the
    /// pickers, the lists and reports) take it as a constructor argument.
    /// </summary>
    private IDbContextFactory<DBContext> Factory => _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();

    private static void Save(DBContext db)
    {
        // Entities reached through navigation properties are tracked as Added as well, for example
        // a product's unit and account type or a book's pages. So each of them also goes through
        // AppFixture.Filled before the single SaveChanges.
        foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
            AppFixture.Filled(entry.Entity);
        db.SaveChanges();
    }

    /// <summary>
    /// Writes a private instance field by reflection, standing in for what a picker dialog would
    /// store. The null-forgiving operator means a renamed or missing field throws
    /// NullReferenceException here, so the test fails at this helper.
    /// </summary>
    private static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(target, value);

    /// <summary>A product with one unit and two warehouses of the session's company.</summary>
    private (long ProductId, long UnitId, long WarehouseId, long OtherWarehouseId) SeedProduct(string tag = "")
    {
        using var db = _app.CreateDbContext();
        // The optional suffix lets one test seed a second product, as the cost price test does
        // with "b", whose codes differ from the first product's.
        tag = _tag + tag;
        var type = new FloatAccountTypes { CompanyId = 1, Code = "K" + tag, Name = "کالاها " + tag, IsActive = true };
        var unit = new Units { Code = "K" + tag, Name = "عدد " + tag, IsActive = true };
        var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "K" + tag, Name = "کالا " + tag, Unit = unit, DefaultUnit = unit, IsActive = true };
        var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "W" + tag, Name = "انبار " + tag, IsActive = true, InsertedBy = _app.AdminId };
        var other = new Warehouses { CompanyId = 1, BranchId = 1, Code = "X" + tag, Name = "انبار دوم " + tag, IsActive = true, InsertedBy = _app.AdminId };
        // Adding the product also adds its account type and its unit through the navigation
        // properties. The ids returned are the ones SaveChanges assigned.
        db.AddRange(product, warehouse, other);
        Save(db);
        return (product.Id, unit.Id, warehouse.Id, other.Id);
    }

    /// <summary>A receipt (or issue) through the stock service, as FrmStockDoc hands it over.</summary>
    private async Task<long> StockDocAsync(long warehouseId, long productId, long unitId, decimal quantity, decimal price, DateTime date, bool isIn = true)
    {
        // The operation type is the first one AppEnumHelper lists for the flow, the same choice
        // SaveStockDocForm makes.
        var doc = new StockDocs
        {
            DocDate = date, WarehouseId = warehouseId, StockFlowTypeId = (long)(isIn ? StockFlowType.IN : StockFlowType.OUT),
            StockOpTypeId = (long)AppEnumHelper.GetStockOpTypesByFlow(isIn ? StockFlowType.IN : StockFlowType.OUT).First().Id,
            Description = _tag
        };
        // One line in the product's own unit. The rate on the used side is 1 and on the other side
        // 0, and the total is price times quantity: 10 at 100 gives 1000.
        doc.StockDocDetails.Add(new StockDocDetails
        {
            SortIndex = 1, ProductId = productId, UnitId = unitId, MainUnitId = unitId, Quantity = quantity, CalculatedQuantity = quantity,
            IsInput = isIn, IsOutput = !isIn,
            InputQuantity = isIn ? quantity : 0, CalculatedInputQuantity = isIn ? quantity : 0, InputConversionRate = isIn ? 1 : 0,
            OutputQuantity = isIn ? 0 : quantity, CalculatedOutputQuantity = isIn ? 0 : quantity, OutputConversionRate = isIn ? 0 : 1,
            UnitCostPrice = price, MainUnitCostPrice = price, TotalCostPrice = price * quantity
        });
        using var db = _app.CreateDbContext();
        // The service works on the context it is handed. Its message is the assert's text when the
        // save reports failure.
        var (ok, id, message) = await _app.Services.GetRequiredService<IStockDocService>().SaveStockAsync(db, doc, false);
        Assert.True(ok, message);
        return id;
    }

    private decimal Stock(long warehouseId, long productId)
    {
        using var db = _app.CreateDbContext();
        // FirstOrDefault on the projected decimal gives 0 when the product has no stock row in
        // that warehouse yet.
        return db.Inventory.Where(i => i.WarehouseId == warehouseId && i.ProductId == productId).Select(i => i.Quantity).FirstOrDefault();
    }

    /// <summary>A new FrmStockDoc of the flow with two lines of the product, saved; returns the document's id.</summary>
    private long SaveStockDocForm(StockFlowType flow, long warehouseId, long productId, long unitId, params (decimal Quantity, decimal Price)[] lines)
    {
        // The date box is passed through Ui.DateMask. The load counts as done once the box holds a
        // full ten-character date.
        using var form = Ui.DateMask(FormFactory.CreateStockDocForm(0, (long)flow, true), "MTxtStockDocDate");
        form.Show();
        Assert.True(Ui.PumpUntil(() => Ui.Field<MaskedTextBox>(form, "MTxtStockDocDate").Text.Length == 10), "stock document did not load");
        // What the warehouse, operation type and product pickers hand to the form.
        SetField(form, "_warehouseId", warehouseId);
        SetField(form, "_stockOpTypeId", (long)AppEnumHelper.GetStockOpTypesByFlow(flow).First().Id);
        // Each (quantity, price) pair becomes one selection result, so two pairs give two grid
        // lines. Ui.Wait holds the test until the lines are in the grid, and only then is the date
        // typed and the save called.
        Ui.Wait((Task)Ui.Call(form, "AddSelectedProductsAsync", lines.Select(l => new StockProductSelectionResult
        {
            ProductId = productId, UnitId = unitId, MainUnitId = unitId, UnitName = "عدد", Quantity = l.Quantity, ConversionRate = 1, UnitCost = l.Price
        }).ToList())!);
        Ui.Field<MaskedTextBox>(form, "MTxtStockDocDate").Text = "1404/05/10";
        // The bool result is the save's outcome. Boxes raised along the way are answered by the
        // caller's Dialogs handler.
        var saved = (Task<bool>)Ui.Call(form, "SaveDocumentAsync")!;
        Ui.Wait(saved);
        Assert.True(saved.Result, "stock document not saved");
        using var db = _app.CreateDbContext();
        var flowId = (long)flow;
        // The warehouse is seeded fresh by each test, so the highest id among its documents of
        // this flow belongs to the document just saved.
        return db.StockDocs.Where(d => d.WarehouseId == warehouseId && d.StockFlowTypeId == flowId).Max(d => d.Id);
    }

    [Fact] // job: a receipt and an issue of two lines each are saved in FrmStockDoc, listed, reopened, edited and deleted; the stock follows
    public void Stock_receipt_and_issue_are_saved_listed_reopened_edited_and_deleted()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        var messages = new List<string>();
        long receiptId = 0, issueId = 0;
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // The receipt's lines are 6 at 100 and 4 at 150, a total of 600 + 600 = 1200. The
                // issue's lines are 3 and 2, so the stock is 10 - 5 = 5.
                receiptId = SaveStockDocForm(StockFlowType.IN, warehouseId, productId, unitId, (6, 100), (4, 150));
                issueId = SaveStockDocForm(StockFlowType.OUT, warehouseId, productId, unitId, (3, 0), (2, 0));
                Assert.Equal(5m, Stock(warehouseId, productId));

                using (var list = FormFactory.CreateStockDocListForm())
                {
                    // The list's first load is expected to hold the receipt with its 1200 total.
                    // Setting cmbFlowType to index 1 and loading again is expected to list the
                    // issue.
                    var receipts = list.LoadDataAsync();
                    Ui.Wait(receipts);
                    Assert.Contains(receipts.Result, r => r.Id == receiptId && r.TotalCostPrice == 1200m);
                    Ui.Field<ComboBox>(list, "cmbFlowType").SelectedIndex = 1;
                    var issues = list.LoadDataAsync();
                    Ui.Wait(issues);
                    Assert.Contains(issues.Result, r => r.Id == issueId);
                }

                // The receipt reopened for editing: its first line becomes 8.
                using (var form = Ui.DateMask(FormFactory.CreateStockDocForm(receiptId, (long)StockFlowType.IN, false, false), "MTxtStockDocDate"))
                {
                    form.Show();
                    var grid = Ui.Field<Belvivex.App.Controls.DataGridViewTotals>(form, "dgvStockDocDetail");
                    // The grid holds both lines only after the reopened document has finished
                    // loading.
                    Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 2), "stock document did not reopen");
                    // Raising the first line from 6 to 8 makes the receipt 12, so the stock
                    // becomes 12 - 5 = 7.
                    grid.Rows[0].Cells["Qty"].Value = 8m;
                    var saved = (Task<bool>)Ui.Call(form, "SaveDocumentAsync")!;
                    Ui.Wait(saved);
                    Assert.True(saved.Result, string.Join(Environment.NewLine, messages));
                }
                Assert.Equal(7m, Stock(warehouseId, productId));

                // The issue opened from the list for viewing, and deleted there.
                using (var form = Ui.DateMask(FormFactory.CreateStockDocForm(issueId, (long)StockFlowType.OUT, false, true), "MTxtStockDocDate"))
                {
                    form.Show();
                    Assert.True(Ui.PumpUntil(() => Ui.Field<Belvivex.App.Controls.DataGridViewTotals>(form, "dgvStockDocDetail").Rows.Count == 2), "issue did not open");
                    // Deleting the issue removes its 5 from the movements, so the stock returns to
                    // the receipt's 12.
                    Ui.Wait((Task)Ui.Call(form, "DeleteDocumentAsync")!);
                }
            }
        });

        Assert.Equal(12m, Stock(warehouseId, productId));
        using var db = _app.CreateDbContext();
        Assert.False(db.StockDocs.Any(d => d.Id == issueId));
        // The edited receipt keeps its line order (8, then 4). Every line stays an input at rate 1
        // in company 1, and the total is 8 x 100 + 4 x 150 = 1400.
        var lines = db.StockDocDetails.Where(d => d.StockDocId == receiptId).OrderBy(d => d.SortIndex).ToList();
        Assert.Equal(new[] { 8m, 4m }, lines.Select(l => l.CalculatedInputQuantity));
        Assert.All(lines, l => Assert.True(l.IsInput && l.InputConversionRate == 1m && l.CompanyId == 1L));
        Assert.Equal(1400m, db.StockDocs.Single(d => d.Id == receiptId).TotalCostPrice);
    }

    [Fact] // rule: a user without the price permission opens a receipt in FrmStockDoc and sees neither its unit price nor its main unit price
    public async Task Stock_document_hides_its_prices_without_the_price_permission()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        var docId = await StockDocAsync(warehouseId, productId, unitId, 5, 100, InYear);
        // A user who holds no permission.
        var admin = Belvivex.App.Dtos.Session.PermissionService;
        var service = _app.NonAdministratorWith();
        var messages = new List<string>();
        try
        {
            Belvivex.App.Dtos.Session.SetPermissionService(service);
            Ui.Run(() =>
            {
                using (Dialogs.Answer(messages))
                using (var form = Ui.DateMask(FormFactory.CreateStockDocForm(docId, (long)StockFlowType.IN, false, true), "MTxtStockDocDate"))
                {
                    form.Show();
                    var grid = Ui.Field<Belvivex.App.Controls.DataGridViewTotals>(form, "dgvStockDocDetail");
                    Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1), "stock document did not open: " + string.Join(" | ", messages));
                    // The condition never holds, so this pumps for the whole 500 ms. That gives
                    // any column hiding that runs after the rows appear time to finish before the
                    // columns are checked.
                    Ui.PumpUntil(() => false, 500);
                    Assert.False(grid.Columns[nameof(StockDetailViewModel.UnitPrice)].Visible, "unit price shown");
                    Assert.False(grid.Columns[nameof(StockDetailViewModel.MainUnitPrice)].Visible, "main unit price shown");
                }
            });
        }
        finally
        {
            // Restored even when an assert fails, so later tests run with the administrator's
            // permissions again.
            Belvivex.App.Dtos.Session.SetPermissionService(admin);
        }
    }

    [Fact] // job: an inventory count saved from FrmInventoryCount sets the stock to the counted quantity
    public async Task Inventory_count_sets_the_stock_to_the_counted_quantity()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        await StockDocAsync(warehouseId, productId, unitId, 10, 100, InYear);
        // The stock stands at 10 and 8 is counted, so the count is expected to take the stock down
        // by 2 through a stock document linked to the count.
        SaveInventoryCount(warehouseId, new InventoryCountDetailViewModel
        {
            SortIndex = 1, ProductId = productId, ProductName = "کالا " + _tag, UnitId = unitId, MainUnitId = unitId,
            CurrentInventory = 10, CountedQuantity = 8, UnitCost = 100, OriginalInventoryCountDetail = new InventoryCountDetails()
        });

        Assert.Equal(8m, Stock(warehouseId, productId));
        using var db = _app.CreateDbContext();
        // Single by warehouse holds because the warehouse was seeded by this test and so has only
        // this one count.
        var count = db.InventoryCounts.Include(c => c.InventoryCountDetails).Single(c => c.WarehouseId == warehouseId);
        Assert.Equal(8m, Assert.Single(count.InventoryCountDetails).CountedQuantity);
        Assert.True(db.StockDocs.Any(s => s.InventoryCountId == count.Id));
    }

    [Fact] // job: a shortage counted in FrmInventoryCount in the product's box of 12 is issued on a line in the main unit
    public async Task Inventory_count_shortage_in_a_larger_unit_is_issued_in_the_main_unit()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        // The stock is 30 in the main unit. Counting 2 boxes of 12 gives 24, so the stock becomes
        // 24 and the 6 short are issued.
        await StockDocAsync(warehouseId, productId, unitId, 30, 100, InYear);
        var boxId = SeedBoxOf12(productId);
        // The product picker's line with its unit box set to the box of 12: 2 boxes counted of 30.
        var line = new InventoryCountDetailViewModel
        {
            SortIndex = 1, ProductId = productId, ProductName = "کالا " + _tag, UnitId = boxId, UnitName = "کارتن " + _tag, MainUnitId = unitId,
            CurrentInventory = 30, CountedQuantity = 2, UnitCost = 100, OriginalInventoryCountDetail = new InventoryCountDetails()
        };
        // Sets the line's rate to the box's 12, so its counted 2 stands for 24 main units.
        line.SetConversionFactor(12);
        SaveInventoryCount(warehouseId, line);

        Assert.Equal(24m, Stock(warehouseId, productId));
        using var db2 = _app.CreateDbContext();
        var countId = db2.InventoryCounts.Single(c => c.WarehouseId == warehouseId).Id;
        var issued = Assert.Single(db2.StockDocDetails.Where(d => d.StockDoc.InventoryCountId == countId));
        // Both unit fields of the issued line are the main unit, and its quantity is the shortage
        // 30 - 2 x 12 = 6.
        Assert.Equal((unitId, unitId, 6m), (issued.UnitId, issued.MainUnitId, issued.CalculatedOutputQuantity));
    }

    [Fact] // job: an inventory shift saved from FrmInventoryShift moves the stock between the warehouses and reopens with its line
    public async Task Inventory_shift_moves_stock_between_warehouses()
    {
        var (productId, unitId, fromId, toId) = SeedProduct();
        await StockDocAsync(fromId, productId, unitId, 10, 100, InYear);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // This form is not in a using block; it is disposed by hand before the list opens.
                // That way the FrmInventoryShift opened by the list's edit button is the only one
                // in Application.OpenForms when it is searched for below.
                var form = Ui.DateMask(FormFactory.CreateInventoryShiftForm(0, true), "mtb_shiftDate");
                form.Show();
                // The shift number appearing marks the end of the form's load.
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txt_shiftnum").Text.Length > 0), "inventory shift did not load");
                // What the two warehouse menus and the product picker hand to the form.
                var model = Ui.Field<InventoryShifts>(form, "_model");
                model.SourceWarehouseId = fromId;
                model.DestinationWarehouseId = toId;
                var row = new InventoryShiftDetailViewModel
                {
                    ProductId = productId, ProductName = "کالا " + _tag, UnitId = unitId, MainUnitId = unitId, StockQuantity = 10,
                    UnitCost = 100, Quantity = 4, OriginalShiftDetail = new InventoryShiftDetails()
                };
                // Rate 1 means the line is in the main unit, so moving 4 moves 4 units of stock.
                row.SetConversionFactor(1);
                Ui.Field<System.ComponentModel.BindingList<InventoryShiftDetailViewModel>>(form, "_bindingDetails").Add(row);
                Ui.Field<MaskedTextBox>(form, "mtb_shiftDate").Text = "1404/05/12";
                var saved = (Task<bool>)Ui.Call(form, "SaveAsync")!;
                Ui.Wait(saved);
                Assert.True(saved.Result, string.Join(Environment.NewLine, messages));
                form.Dispose();
                // Reopened for editing from the list, the shift shows its loaded line and both warehouses by
                // name, not by id.
                using var list = FormFactory.CreateInventoryShiftListForm();
                list.Show();
                var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar");
                var grid = Ui.Field<DataGridView>(list, "dataGridView");
                // The list's from-date is set to the fiscal year's start so that its range
                // includes the shift's date.
                toolbar.TxtFromDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(Belvivex.App.Dtos.Session.Current.FiscalYearStartDate);
                Ui.Wait((Task)Ui.Call(list, "LoadDataAsync")!);
                DataGridViewRow? listed = null;
                // Equals is used rather than == because the cell value is a boxed object. Equals
                // compares the boxed id with model.Id by value, and model.Id was filled in by the
                // save.
                Assert.True(Ui.PumpUntil(() => (listed = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Cells["Id"].Value, model.Id))) != null), "inventory shift not listed");
                // Setting CurrentCell to a hidden cell throws, so the row is selected through its
                // first visible cell.
                grid.CurrentCell = listed!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                toolbar.BtnEdit.PerformClick();
                FrmInventoryShift? edit = null;
                Assert.True(Ui.PumpUntil(() => (edit = Application.OpenForms.OfType<FrmInventoryShift>().FirstOrDefault()) != null
                    && Ui.Field<System.ComponentModel.BindingList<InventoryShiftDetailViewModel>>(edit, "_bindingDetails").Count == 1), "inventory shift did not reopen");
                Assert.Equal("انبار " + _tag, Ui.Field<TextBox>(edit!, "txt_sourcewarehouse").Text);
                Assert.Equal("انبار دوم " + _tag, Ui.Field<TextBox>(edit!, "txt_destinationwarehouse").Text);
                edit!.Dispose();
            }
        });

        // 4 of the 10 were moved, so 6 remain at the source and 4 are at the destination.
        Assert.Equal(6m, Stock(fromId, productId));
        Assert.Equal(4m, Stock(toId, productId));
    }

    [Fact] // job: a transfer's stock documents made again through the stock service (editing allowed) replace both the issue and the receipt; neither warehouse is counted twice
    public async Task Transfer_documents_made_again_replace_the_issue_and_the_receipt()
    {
        var (productId, unitId, fromId, toId) = SeedProduct();
        // The source holds 10 and the destination 1. A receipt counted twice would show the
        // destination as 9 instead of 5.
        await StockDocAsync(fromId, productId, unitId, 10, 100, InYear);
        await StockDocAsync(toId, productId, unitId, 1, 100, InYear);
        // The shift is saved straight to the database with an uncertain record status. It has no
        // stock documents until the service makes them.
        var shift = new InventoryShifts { CompanyId = 1, BranchId = 1, FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId, SourceWarehouseId = fromId, DestinationWarehouseId = toId, DocNo = _tag, DocDate = InYear, RecordStatusTypeId = (long)RecordStatus.Uncertain };
        shift.InventoryShiftDetails.Add(new InventoryShiftDetails { CompanyId = 1, BranchId = 1, FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId, SortIndex = 1, ProductId = productId, UnitId = unitId, MainUnitId = unitId, Quantity = 4, CalculatedQuantity = 4, MainUnitCostPrice = 100 });
        using (var db = _app.CreateDbContext())
        {
            db.InventoryShifts.Add(shift);
            Save(db);
        }
        var service = _app.Services.GetRequiredService<IStockDocService>();
        // The first call makes the shift's documents. The second call, with true as its last
        // argument, makes them again over the first ones.
        using (var db = _app.CreateDbContext())
            await service.CreateFromInventoryShiftAsync(db, shift);
        using (var db = _app.CreateDbContext())
            await service.CreateFromInventoryShiftAsync(db, shift, true);

        // The expected stocks are 10 - 4 = 6 and 1 + 4 = 5, with a single shift receipt for the
        // shift, so the second run replaced the documents instead of adding to them.
        Assert.Equal(6m, Stock(fromId, productId));
        Assert.Equal(5m, Stock(toId, productId));
        using var check = _app.CreateDbContext();
        Assert.Single(check.StockDocs.Where(d => d.InventoryShiftId == shift.Id && d.StockOpTypeId == (long)StockOpType.ShiftReceipt));
    }

    [Fact] // job: the inventory shift list (as the main window's menu creates it) closed while its load is still running leaves no progress showing in the main window
    public void Inventory_shift_list_closed_during_its_load_leaves_no_progress()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            using (var main = new FrmMain(Factory, _app.Services.GetRequiredService<Belvivex.App.Modules.PrintModule.Services.IReportService>(),
                       _app.Services.GetRequiredService<Belvivex.App.Services.ops.Calendar.IReminderService>()))
            {
                main.Show();
                Assert.True(Ui.PumpUntil(() => main.Visible && main.IsHandleCreated), "main window not shown");
                var progress = Ui.Field<ProgressBar>(main, "mainProgressBar");
                // The shifts held locked, so the list's load is still running when the user closes it.
                using (var locker = _app.CreateDbContext())
                using (locker.Database.BeginTransaction())
                {
                    // A PostgreSQL table lock held by this transaction until the transaction is
                    // disposed. ACCESS EXCLUSIVE blocks reads too, so the list's query on the
                    // table waits.
                    locker.Database.ExecuteSqlRaw("LOCK TABLE stk.InventoryShifts IN ACCESS EXCLUSIVE MODE");
                    var list = FormFactory.CreateInventoryShiftListForm();
                    list.Show();
                    // The bar appears once the load has begun. Closing the list then leaves that
                    // load waiting on the lock.
                    Assert.True(Ui.PumpUntil(() => progress.Visible), "load did not start");
                    list.Close();
                    // Pumps a full second with the list closed. Leaving the using block afterwards
                    // disposes the transaction, which releases the lock and lets the stalled query
                    // finish.
                    Ui.PumpUntil(() => false, 1000);
                }
                // Allows up to 10 seconds for the released load to end. The bar is expected hidden
                // even though its list is gone.
                Assert.True(Ui.PumpUntil(() => !progress.Visible, 10000), "progress still showing");
                main.Hide();
            }
        });
    }

    [Fact] // job: FrmCostPriceManagement computes the cost price of a product from its documents and stores it
    public async Task Cost_price_is_computed_and_stored_from_the_cost_price_form()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        // Two receipts of the first product, 10 at 100 and 10 at 200. The weighted average is
        // (1000 + 2000) / 20 = 150.
        await StockDocAsync(warehouseId, productId, unitId, 10, 100, InYear);
        await StockDocAsync(warehouseId, productId, unitId, 10, 200, InYear.AddDays(1));
        // A second product with 10 at 300, average 300. It is not the selected row, so only
        // Calculate All reaches it.
        var (otherId, otherUnitId, otherWarehouseId, _) = SeedProduct("b");
        await StockDocAsync(otherWarehouseId, otherId, otherUnitId, 10, 300, InYear);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                using var form = FormFactory.CreateCostPriceManagementForm();
                form.Show();
                var items = Ui.Field<System.ComponentModel.BindingList<ProductCostItem>>(form, "_productCosts");
                // The product list fills asynchronously. The seeded product's row appearing marks
                // the end of the load.
                Assert.True(Ui.PumpUntil(() => items.Any(p => p.ProductId == productId)), "cost price list did not load");
                Ui.Call(form, "SelectRowByProductId", productId);
                Ui.Field<Belvivex.App.Controls.BaseToolbar>(form, "Toolbar").CmbSelectType2.SelectedValue = (long)CostPriceCalculationMethod.WeightedAverage;
                // Calculate All with one row selected covers the product not selected too.
                var shown = messages.Count;
                Ui.Field<Button>(form, "BtnCalcAll").PerformClick();
                Assert.True(Ui.PumpUntil(() => messages.Count > shown), "calculate all did not finish");
                Assert.Equal(300m, items.Single(p => p.ProductId == otherId).CalculatedCostPrice);
                // Next, only the selected row's calculation runs, for the first product.
                Ui.Wait((Task)Ui.Call(form, "CalculateSelectedCostsAsync")!);
                Assert.Equal(150m, items.Single(p => p.ProductId == productId).CalculatedCostPrice);
                // The save stores the computed cost together with the method chosen in the
                // toolbar's second type box. Both are read back below.
                Ui.Wait((Task)Ui.Call(form, "SaveCalculatedCostsAsync")!);
            }
        });

        using var db = _app.CreateDbContext();
        var stored = db.ProductsLastCostPrices.Single(p => p.ProductId == productId);
        Assert.Equal(150m, stored.LastCostPrice);
        Assert.Equal((long)CostPriceCalculationMethod.WeightedAverage, stored.CalculationMethod);
    }

    [Fact] // job: a product picked in the stock document's product picker in its box of 12 costs 12 times its average cost
    public async Task Stock_product_picker_costs_a_larger_unit_at_its_rate()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        await StockDocAsync(warehouseId, productId, unitId, 10, 100, InYear);
        var boxId = SeedBoxOf12(productId);
        var messages = new List<string>();
        var picked = new List<StockProductSelectionResult>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                using var db = _app.CreateDbContext();
                // The picker uses the test's own context, which the enclosing using disposes after
                // the dialog.
                using var picker = new FrmStockProductSelector(Factory, warehouseId, db, (long)StockFlowType.IN);
                picker.Show();
                var products = Ui.Field<DataGridView>(picker, "dataGridViewProducts");
                DataGridViewRow? row = null;
                // Equals compares the boxed cell value with the product id by value.
                Assert.True(Ui.PumpUntil(() => (row = products.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Cells["colProductId"].Value, productId))) != null), "picker listed no product");
                // Calls the products grid's click handler for that row. This puts the product into
                // selectedProductsGrid as its first row.
                Ui.Call(picker, "DataGridViewProducts_CellClick", products, new DataGridViewCellEventArgs(0, row!.Index));
                // The row's unit dropdown is set to the box, the unit whose rate is 12.
                Ui.Field<DataGridView>(picker, "selectedProductsGrid").Rows[0].Cells["colUnitDropdown"].Value = boxId;
                Ui.Field<Button>(picker, "btnok").PerformClick();
                picked = picker.SelectionResults;
            }
        });

        var line = Assert.Single(picked);
        Assert.Equal(boxId, line.UnitId);
        // An average cost of 100 in the main unit times the box's 12 gives 1200.
        Assert.Equal(1200m, line.UnitCost);
        // No box was shown while picking.
        Assert.Empty(messages);
    }

    [Fact] // rule: weighted average, FIFO and LIFO cost prices of layers 10@100, 5@100, 10@200 with 5 issued
    public async Task Cost_price_methods_follow_their_rules()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        // Layers are 10 at 100, 5 at 100 and 10 at 200, and then 5 are issued.
        await StockDocAsync(warehouseId, productId, unitId, 10, 100, InYear);
        await StockDocAsync(warehouseId, productId, unitId, 5, 100, InYear.AddDays(1));
        await StockDocAsync(warehouseId, productId, unitId, 10, 200, InYear.AddDays(2));
        await StockDocAsync(warehouseId, productId, unitId, 5, 0, InYear.AddDays(3), isIn: false);
        var costs = _app.Services.GetRequiredService<ICostPriceCalculationService>();

        // The weighted average is (1000 + 500 + 2000) / 25 = 3500 / 25 = 140. FIFO is expected to
        // give 100, the price of the older layers.
        Assert.Equal(140m, await costs.CalculateCostPriceAsync(productId, CostPriceCalculationMethod.WeightedAverage));
        Assert.Equal(100m, await costs.CalculateCostPriceAsync(productId, CostPriceCalculationMethod.FIFO));
        // LIFO is expected to give 200, the newest layer's price. With a lookback of 2, the
        // weighted average is (500 + 2000) / 15 = 166.666..., compared to four places as 166.6667.
        Assert.Equal(200m, await costs.CalculateCostPriceAsync(productId, CostPriceCalculationMethod.LIFO));
        // Only the last n receipts count with a lookback: the last two are 5@100 and 10@200.
        Assert.Equal(166.6667m, await costs.CalculateCostPriceAsync(productId, CostPriceCalculationMethod.WeightedAverage, null, 2));
    }

    /// <summary>
    /// The accounting document types the cheque services post to, each with a debit and a credit line on the
    /// amount, and a bank (float account under the bank group 4, with its bank account).
    /// </summary>
    // CheckRecService posts a received cheque's document with the CheckRecReceived type (its edit and delete look it up there).
    private static readonly SystemDocType[] ChequeDocTypes =
    {
        SystemDocType.CheckRecReceived, SystemDocType.CheckRecManualReturned, SystemDocType.CheckRecBankDeposited, SystemDocType.CheckRecBankCollected,
        SystemDocType.CheckPayIssued, SystemDocType.CheckPayPassed, SystemDocType.CheckPayReturned
    };

    /// <summary>
    /// Seeds what every cheque test needs: two level-one accounts for the document configs, a debit
    /// and a credit config for each cheque document type, a bank under type 4 with one bank
    /// account, and a person's float account. It returns the person's and the bank's float account
    /// ids and the bank account id.
    /// </summary>
    private (long PersonAccountId, long BankFloatAccountId, long BankAccountId) SeedCheques()
    {
        using var db = _app.CreateDbContext();
        // New accounts are made on each call, with tagged codes and keys. Configs made by an
        // earlier test keep pointing at that test's accounts.
        var debit = new ChartOfAccounts { Code = "QD" + _tag, Key = "KQD" + _tag, Name = "اسناد دریافتنی " + _tag, Level = 1, FullPath = "QD" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        var credit = new ChartOfAccounts { Code = "QC" + _tag, Key = "KQC" + _tag, Name = "اسناد پرداختنی " + _tag, Level = 1, FullPath = "QC" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        db.AddRange(debit, credit);
        Save(db);
        foreach (var code in ChequeDocTypes)
        {
            // Types already configured on the shared database are left as they are, so each type's
            // configs are created only by the first cheque test to reach it.
            if (db.AccDocConfigs.Any(c => c.AccDocTypeCode == code.ToString())) continue;
            // Single throws if the document type is missing from the seeded types.
            var docType = db.AccDocTypes.Single(t => t.Code == code.ToString()); // seeded by the schema step
            db.AccDocConfigs.Add(Config(docType, debit, 1, ChartOfAccountSide.Debit));
            db.AccDocConfigs.Add(Config(docType, credit, 2, ChartOfAccountSide.Credit));
            Save(db);
        }
        // The cache is reset and rebuilt after the configs change, so its later lookups, including
        // TryGetId in these tests, start from the current rows.
        AccDocTypeCache.Reset();
        AccDocTypeCache.InitializeAsync(Factory).GetAwaiter().GetResult();

        // The deposit form lists the float accounts whose type sits under the bank group (type 4).
        while (!db.FloatAccountTypes.Any(t => t.Id == 4))
        {
            var code = "G" + Guid.NewGuid().ToString("N").Substring(0, 6);
            db.FloatAccountTypes.Add(new FloatAccountTypes { CompanyId = 1, Code = code, Name = "گروه " + code, IsActive = true });
            Save(db);
        }
        var bankType = new FloatAccountTypes { CompanyId = 1, ParentId = 4, Code = "B" + _tag, Name = "بانک ها " + _tag, IsActive = true };
        var personType = new FloatAccountTypes { CompanyId = 1, Code = "P" + _tag, Name = "اشخاص " + _tag, IsActive = true };
        var bank = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = bankType, Code = "B" + _tag, Name = "بانک ملت " + _tag, IsActive = true };
        var person = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = personType, Code = "P" + _tag, Name = "رضا " + _tag, IsActive = true };
        db.AddRange(bank, person);
        Save(db);
        // The bank account hangs off the bank's float account. The deposit form's cmbBank is set
        // by that float account id below, and this account's id is expected as the cheque's
        // target.
        var account = new BankAccounts { CompanyId = 1, BranchId = 1, FloatAccountId = bank.Id, Code = "A" + _tag, Name = "جاری ملت " + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        db.BankAccounts.Add(account);
        Save(db);
        return (person.Id, bank.Id, account.Id);
    }

    /// <summary>
    /// One config row. ConfigKey joins the type code and the sort index, so a type's debit row (1)
    /// and credit row (2) get distinct keys.
    /// </summary>
    private static AccDocConfigs Config(AccDocTypes type, ChartOfAccounts account, int sort, string side) => new()
    {
        AccDocTypeId = type.Id, AccDocTypeCode = type.Code, ConfigKey = type.Code + "_" + sort, ConfigName = account.Name,
        ChartOfAccountId = account.Id, ChartOfAccountKey = account.Key, SortIndex = sort, SideType = side,
        AmountSourceField = ela.jfo.aY(), IsActive = true, UniqueId = Guid.NewGuid()
    };

    [Fact] // job: a received cheque is registered in FrmCheckRec for an invoice (as the invoice's settlement panel opens it), listed, deposited in the bank (FrmDepositingCheckInBank) and cleared there (FrmClearCheckInBank)
    public void Received_cheque_for_an_invoice_is_saved_listed_deposited_and_cleared()
    {
        var (personId, bankFloatAccountId, bankAccountId) = SeedCheques();
        long invoiceId;
        // An 8,000,000 sale invoice for the person, so a 5,000,000 cheque settles only part of it.
        using (var db = _app.CreateDbContext())
        {
            var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "Q" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
            var invoice = new Invoices
            {
                CompanyId = 1, BranchId = 1, FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId, Warehouse = warehouse, PersonFloatAccountId = personId,
                InvoiceTypeId = (long)InvoiceType.Sale, DocNo = "I" + _tag, DocDate = InYear, TotalAmount = 8_000_000, PayableAmount = 8_000_000
            };
            db.Invoices.Add(invoice);
            Save(db);
            invoiceId = invoice.Id;
        }
        var serial = "R" + _tag;
        var messages = new List<string>();
        long checkId = 0;
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                using (var form = Ui.DateMask(FormFactory.CreateCheckRecForm(0, true, false, invoiceId), "TxtIssueDate", "TxtPayDate"))
                {
                    form.Show();
                    // The invoice number and the person's account name filling in marks the
                    // invoice load as done.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "TxtRelatedInvoiceNo").Text == "I" + _tag
                                                   && Ui.Field<TextBox>(form, "TxtCurrentAccountName").Text.Length > 0), "cheque form did not load the invoice");
                    Ui.Field<MaskedTextBox>(form, "TxtIssueDate").Text = "1404/05/10";
                    Ui.Field<MaskedTextBox>(form, "TxtPayDate").Text = "1404/06/10";
                    Ui.Field<TextBox>(form, "TxtReceiverBankName").Text = "ملت";
                    Ui.Field<TextBox>(form, "TxtAccountNumber").Text = "123456";
                    Ui.Field<TextBox>(form, "TxtCheckSerie").Text = serial;
                    Ui.Field<TextBox>(form, "TxtCheckAmount").Text = "5000000";
                    // On success SubmitCheck leaves the form's DialogResult as OK. The recorded
                    // boxes are the failure text otherwise.
                    Ui.Wait((Task)Ui.Call(form, "SubmitCheck")!);
                    Assert.True(form.DialogResult == DialogResult.OK, string.Join(Environment.NewLine, messages));
                }
                using (var db = _app.CreateDbContext())
                    checkId = db.CheckRecs.Single(c => c.SerialNumber == serial).Id;

                using (var list = FormFactory.CreateCheckRecListForm())
                {
                    var rows = list.LoadDataAsync();
                    Ui.Wait(rows);
                    // The list's result holds the cheque with its amount and its first status,
                    // Received.
                    Assert.Contains(rows.Result, r => r.Id == checkId && r.Amount == 5000000m && r.StatusId == (long)CheckRecStatusEnum.Received);
                }

                // The deposit form is built with the ids of the cheques to deposit: here only this
                // one.
                using (var deposit = FormFactory.CreateDepositingCheckRecInBankForm(new List<long> { checkId }))
                {
                    deposit.Show();
                    var grid = Ui.Field<DataGridView>(deposit, "dgvChecks");
                    Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1), "deposit form did not load the cheque");
                    Ui.Field<MaskedTextBox>(deposit, "txtDate").Text = "1404/05/20";
                    // The bank is chosen by its float account id. The cheque's target bank
                    // account, read back below, is expected to be the account seeded for that
                    // float account.
                    Ui.Field<ComboBox>(deposit, "cmbBank").SelectedValue = bankFloatAccountId;
                    var done = (Task<bool>)Ui.Call(deposit, "HandleButtonTransferCheckClick")!;
                    Ui.Wait(done);
                    Assert.True(done.Result, string.Join(Environment.NewLine, messages));
                }

                // The next operation on the deposited cheque: cleared in the bank it was deposited in.
                using (var clear = FormFactory.CreateClearCheckInBankForm(checkId))
                {
                    clear.Show();
                    // The bank's name filling in shows the form found the bank the cheque was
                    // deposited in.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(clear, "txtFloatName").Text.Length > 0), "clear form did not load the bank");
                    Ui.Field<MaskedTextBox>(clear, "txtDocDate").Text = "1404/06/10";
                    var done = (Task<bool>)Ui.Call(clear, "SaveDocumentAsync")!;
                    Ui.Wait(done);
                    Assert.True(done.Result, string.Join(Environment.NewLine, messages));
                }
            }
        });

        using var read = _app.CreateDbContext();
        var check = read.CheckRecs.Include(c => c.CheckRecDetails).Single(c => c.Id == checkId);
        // The final status is BankCollected, the target account comes from the deposit, and the
        // history keeps a row for the deposit.
        Assert.Equal((long)CheckRecStatusEnum.BankCollected, check.CheckRecStatusTypeId);
        Assert.Equal(bankAccountId, check.TargetBankAccountId);
        Assert.Contains(check.CheckRecDetails, d => d.CheckRecStatusTypeId == (long)CheckRecStatusEnum.BankDeposited);
        // The receipt's, the deposit's and the clearing's documents.
        var types = ChequeDocTypes.Where(t => t.ToString().StartsWith("CheckRec")).Select(t => AccDocTypeCache.TryGetId(t)).ToList();
        // Of the four CheckRec types, three documents are expected for the cheque: received,
        // deposited and collected.
        Assert.Equal(3, read.AccDocs.Count(a => a.SourceId == checkId && types.Contains(a.AccDocTypeId)));
        Assert.True(read.AccDocs.Any(a => a.SourceId == checkId && a.AccDocTypeId == AccDocTypeCache.TryGetId(SystemDocType.CheckRecBankDeposited)));
        // The cheque settles the invoice in part.
        Assert.Equal(5_000_000m, read.InvoiceSettlements.Single(x => x.SourceTypeId == 4 && x.SourceId == checkId && x.InvoiceId == invoiceId).SettlementAmount);
        Assert.Equal(2L, read.Invoices.Single(i => i.Id == invoiceId).SettlementStatusId);
    }

    [Fact] // job: a deposited received cheque cleared in FrmClearCheckInBank when its cleared document cannot be built (that document type has no active rows) shows one error box and stays deposited
    public void Deposited_cheque_stays_deposited_when_its_cleared_document_cannot_be_built()
    {
        var (personId, bankFloatAccountId, bankAccountId) = SeedCheques();
        long checkId;
        using (var db = _app.CreateDbContext())
        {
            // A received cheque deposited in the bank, as FrmDepositingCheckInBank leaves it.
            var check = AppFixture.Filled(new CheckRecs
            {
                CompanyId = 1, BranchId = 1, FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId, RecordStatusTypeId = 1, CheckFormatId = 1, CheckTypeId = 1,
                CheckRecStatusTypeId = (long)CheckRecStatusEnum.BankDeposited, DocNo = "D" + _tag, DocDate = InYear, DueDate = InYear.AddMonths(1),
                FloatAccountId = personId, BankName = "ملت", SerialNumber = "D" + _tag, Amount = 5000000, TargetBankAccountId = bankAccountId
            });
            // Its history is a Received row with no float account and a BankDeposited row with the
            // bank's float account.
            foreach (var (status, account) in new[] { (CheckRecStatusEnum.Received, (long?)null), (CheckRecStatusEnum.BankDeposited, bankFloatAccountId) })
                check.CheckRecDetails.Add(AppFixture.Filled(new CheckRecDetails { CompanyId = 1, BranchId = 1, FiscalYearId = check.FiscalYearId, DocDate = InYear, CheckRecStatusTypeId = (long)status, FloatAccountId = account }));
            db.CheckRecs.Add(check);
            Save(db);
            checkId = check.Id;
        }
        var messages = new List<string>();
        var saved = true;
        // Only the rows active at this point are switched off. The same ids are switched back on
        // in finally, so the type works again for later tests even when this test fails.
        var rows = ActiveDocumentRows(SystemDocType.CheckRecBankCollected);
        SetActive(rows, false);
        try
        {
            Ui.Run(() =>
            {
                using (Dialogs.Answer(messages))
                using (var clear = FormFactory.CreateClearCheckInBankForm(checkId))
                {
                    clear.Show();
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(clear, "txtFloatName").Text.Length > 0), "clear form did not load the bank");
                    Ui.Field<MaskedTextBox>(clear, "txtDocDate").Text = "1404/06/10";
                    var done = (Task<bool>)Ui.Call(clear, "SaveDocumentAsync")!;
                    Ui.Wait(done);
                    // The save result is carried out of the UI run and asserted after the database
                    // checks.
                    saved = done.Result;
                }
            });
        }
        finally
        {
            SetActive(rows, true);
        }

        using var read = _app.CreateDbContext();
        var cheque = read.CheckRecs.Include(c => c.CheckRecDetails).Single(c => c.Id == checkId);
        // The cheque keeps its deposited status and gets no collected history row.
        Assert.Equal((long)CheckRecStatusEnum.BankDeposited, cheque.CheckRecStatusTypeId);
        Assert.DoesNotContain(cheque.CheckRecDetails, d => d.CheckRecStatusTypeId == (long)CheckRecStatusEnum.BankCollected);
        Assert.False(saved);
        // Exactly one answered box begins with the error word, so the failure was reported once.
        Assert.Single(messages, m => m.StartsWith("خطا"));
    }

    [Fact] // job: paid cheques are saved in FrmCheckPay on pages of a cheque book, listed, and from FrmCheckPayList's status button one passed, the other returned; the question closed by its X or Esc changes nothing
    public void Paid_cheques_are_saved_listed_passed_and_returned()
    {
        var (personId, _, bankAccountId) = SeedCheques();
        long bookId;
        long[] pageIds;
        using (var db = _app.CreateDbContext())
        {
            // A two-page book (1001, 1002) on the seeded bank account. The pages are saved
            // separately with the book's id, which gives their ids for the payment forms.
            var book = new CheckBooks { CompanyId = 1, BranchId = 1, BankAccountId = bankAccountId, Name = "دسته " + _tag, CheckFormatId = 1, FrirsPageSerial = 1001, PagesCount = 2, IsActive = true, UniqueId = Guid.NewGuid() };
            db.CheckBooks.Add(book);
            Save(db);
            var pages = new[] { 1001L, 1002L }.Select(n => new CheckPages { CompanyId = 1, BranchId = 1, CheckBookId = book.Id, PageSerialNo = n, UniqueId = Guid.NewGuid() }).ToList();
            db.CheckPages.AddRange(pages);
            Save(db);
            (bookId, pageIds) = (book.Id, pages.Select(p => p.Id).ToArray());
        }

        var messages = new List<string>();
        // The list's question: Yes passes the cheque, No returns it; its title bar's X and the Esc key close it.
        Func<Form, DialogResult> yes = _ => DialogResult.Yes, no = _ => DialogResult.No, question = yes;
        // Clicks the question's close button and returns whatever DialogResult that leaves. Since
        // that result already matches, the Dialogs handler does not override it; None would have
        // it asked again.
        Func<Form, DialogResult> x = f => { Ui.Field<Button>(f, "btnClose").PerformClick(); return f.DialogResult; };
        // Sends an Escape key-down through the form's PreProcessMessage, the path a real key press
        // takes before dispatch. It also returns the form's resulting DialogResult.
        Func<Form, DialogResult> esc = f => { var key = Message.Create(f.Handle, 0x100 /* WM_KEYDOWN */, (IntPtr)Keys.Escape, IntPtr.Zero); f.PreProcessMessage(ref key); return f.DialogResult; };
        Ui.Run(() =>
        {
            // Forms of exactly type BaseForm are the list's text prompts and get a typed
            // description. Only the status-change question reads question, which is captured by
            // reference so each loop step can swap it. Every other form gets null and falls to the
            // default: Yes for boxes, Cancel otherwise.
            using (Dialogs.Answer(messages, f => f.GetType() == typeof(BaseForm) ? TypeDescription(f)
                : f is FrmCustomMessageBox && f.Text == "تغییر وضعیت چک پرداخت" ? question(f) : null))
            {
                // Two payments, one per page: P<tag>0 on 1001 and P<tag>1 on 1002, each for
                // 3,000,000.
                for (var i = 0; i < 2; i++)
                {
                    using var form = Ui.DateMask(FormFactory.CreateCheckPayForm(0, true), "TXTDocDate", "txtDueDate");
                    form.Show();
                    // The view model being set marks the end of the form's load.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<CheckPays>(form, "_viewModel") != null), "cheque payment form did not load");
                    // What the float account, cheque book and cheque page pickers hand to the form.
                    SetField(form, "_selectedFloatAccountId", personId);
                    SetField(form, "_selectedCompanyBankAccountId", bankAccountId);
                    SetField(form, "_selectedCheckBookId", bookId);
                    SetField(form, "_selectedCheckPageId", pageIds[i]);
                    // The model also gets the book, page and serial that the page picker would
                    // give it.
                    var model = Ui.Field<CheckPays>(form, "_viewModel");
                    model.CheckBookId = bookId;
                    model.CheckPageId = pageIds[i];
                    model.SerialNumber = (1001 + i).ToString();
                    Ui.Field<TextBox>(form, "txtDocNo").Text = "P" + _tag + i;
                    Ui.Field<MaskedTextBox>(form, "TXTDocDate").Text = "1404/05/10";
                    Ui.Field<MaskedTextBox>(form, "txtDueDate").Text = "1404/07/01";
                    Ui.Field<TextBox>(form, "txtBankName").Text = "ملت";
                    Ui.Field<TextBox>(form, "txtAmount").Text = "3000000";
                    Ui.Wait((Task)Ui.Call(form, "SavePaymentAsync", false)!);
                    Assert.True(form.DialogResult == DialogResult.OK, string.Join(Environment.NewLine, messages));
                }

                // The steps below act on P0 first: X and Esc leave it Issued, and Yes passes it.
                // P1 is answered No, which returns it. Yes on each then cancels that last
                // operation, back to Issued. Yes once more passes both, which the final database
                // checks expect.
                using var list = FormFactory.CreateCheckPayListForm();
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "_dataGridView");
                // The grid filling marks the end of the list's first load.
                Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "paid cheques not listed");
                Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "_toolbar").CmbSelectType.SelectedValue = 0L; // all statuses, not only the issued ones
                // The question closed by its X, then by Esc: still issued. Then each has its last operation cancelled (the question answered Yes): back to issued, and passed again.
                foreach (var (docNo, answer, status) in new[] { ("P" + _tag + 0, x, CheckPayStatusEnum.Issued), ("P" + _tag + 0, esc, CheckPayStatusEnum.Issued),
                    ("P" + _tag + 0, yes, CheckPayStatusEnum.Passed), ("P" + _tag + 1, no, CheckPayStatusEnum.Returned),
                    ("P" + _tag + 0, yes, CheckPayStatusEnum.Issued), ("P" + _tag + 1, yes, CheckPayStatusEnum.Issued),
                    ("P" + _tag + 0, yes, CheckPayStatusEnum.Passed), ("P" + _tag + 1, yes, CheckPayStatusEnum.Passed) })
                {
                    // Looks the row up again on each call, because the list may reload after each
                    // status change.
                    DataGridViewRow? Row() => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as Belvivex.App.ViewModels.Chk.CheckPayListItemViewModel)?.DocNo == docNo);
                    Assert.True(Ui.PumpUntil(() => Row() != null), docNo + " not listed");
                    grid.CurrentCell = Row()!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    // Swaps the answer the Dialogs handler will give to the status question.
                    question = answer;
                    // The question is added to messages when it is answered, so a larger count
                    // means it was asked.
                    var asked = messages.Count;
                    Ui.Field<Button>(list, "_btnChangeStatus").PerformClick();
                    Assert.True(Ui.PumpUntil(() => messages.Count > asked), docNo + " not asked");
                    if (status == CheckPayStatusEnum.Issued) Ui.PumpUntil(() => false, 1500); // a pass or return would show here
                    // Polls the cheque's row until its status id equals the expected one. The
                    // failure text lists every box answered so far.
                    Assert.True(Ui.PumpUntil(() => (Row()?.DataBoundItem as Belvivex.App.ViewModels.Chk.CheckPayListItemViewModel)?.CheckPayStatusTypeId == (long)status),
                        docNo + " not " + status + ": " + string.Join(" | ", messages));
                    // The current operation's document only: a cancelled operation's is gone.
                    Assert.Equal(status == CheckPayStatusEnum.Passed ? 1 : 0, Documents(docNo, SystemDocType.CheckPayPassed));
                    // Only the current operation's document is counted: one passed document while
                    // passed, one returned document while returned, none while issued.
                    Assert.Equal(status == CheckPayStatusEnum.Returned ? 1 : 0, Documents(docNo, SystemDocType.CheckPayReturned));
                }
            }
        });

        using var read = _app.CreateDbContext();
        foreach (var pageId in pageIds)
        {
            // After the cancels and redos, each page's payment holds just two history rows, Issued
            // then Passed, and one issued document.
            var checkPay = read.CheckPays.Include(c => c.CheckPayDetails).Single(c => c.CheckPageId == pageId);
            Assert.Equal(3000000m, checkPay.Amount);
            Assert.Equal((long)CheckPayStatusEnum.Passed, checkPay.CheckPayStatusTypeId);
            Assert.Equal(new[] { (long)CheckPayStatusEnum.Issued, (long)CheckPayStatusEnum.Passed }, checkPay.CheckPayDetails.OrderBy(d => d.Id).Select(d => d.CheckPayStatusTypeId));
            Assert.Equal(1, Documents(checkPay.DocNo, SystemDocType.CheckPayIssued));
        }
    }

    [Fact] // job: an issued paid cheque passed from FrmCheckPayList's status button when its passed document cannot be built (that document type has no active rows) shows one error box and stays issued, with no document
    public void Paid_cheque_stays_issued_when_its_passed_document_cannot_be_built()
    {
        var (personId, _, bankAccountId) = SeedCheques();
        var docNo = "F" + _tag;
        var messages = new List<string>();
        var rows = ActiveDocumentRows(SystemDocType.CheckPayPassed);
        SetActive(rows, false);
        try
        {
            Ui.Run(() =>
            {
                // Only text prompts get a custom answer. The status question falls to the default
                // Yes, which asks for a pass.
                using (Dialogs.Answer(messages, f => f.GetType() == typeof(BaseForm) ? TypeDescription(f) : null))
                {
                    using (var db = _app.CreateDbContext())
                    {
                        var book = new CheckBooks { CompanyId = 1, BranchId = 1, BankAccountId = bankAccountId, Name = "دسته " + docNo, CheckFormatId = 1, FrirsPageSerial = 2001, PagesCount = 1, IsActive = true, UniqueId = Guid.NewGuid() };
                        // The page is added through the book's collection, so it gets its book
                        // link when the book is saved.
                        var page = new CheckPages { CompanyId = 1, BranchId = 1, PageSerialNo = 2001, UniqueId = Guid.NewGuid() };
                        book.CheckPages.Add(page);
                        db.CheckBooks.Add(book);
                        Save(db);
                        // The cheque as FrmCheckPay hands it to the service.
                        var checkPay = AppFixture.Filled(new CheckPays
                        {
                            CompanyId = 1, BranchId = 1, FiscalYearId = Belvivex.App.Dtos.Session.Current.FiscalYearId, RecordStatusTypeId = 1, CheckPayStatusTypeId = 1, CheckTypeId = 1,
                            DocNo = docNo, DocDate = InYear, DueDate = InYear.AddMonths(2), FloatAccountId = personId, BankName = "ملت " + _tag,
                            CheckBookId = book.Id, CheckPageId = page.Id, SerialNumber = "2001", Amount = 3000000
                        });
                        // Saved through ICheckPayService in the seeding context. Only the passed
                        // type's rows are switched off at this point, so the issued document can
                        // still be built.
                        var saved = _app.Services.GetRequiredService<Belvivex.App.Services.chk.ICheckPayService>().SaveCheckPayAsync(db, checkPay, true);
                        Ui.Wait(saved);
                        Assert.True(saved.Result, string.Join(Environment.NewLine, messages));
                    }

                    using var list = FormFactory.CreateCheckPayListForm();
                    list.Show();
                    var grid = Ui.Field<DataGridView>(list, "_dataGridView");
                    Belvivex.App.ViewModels.Chk.CheckPayListItemViewModel? Row() => grid.Rows.Cast<DataGridViewRow>()
                        .Select(r => r.DataBoundItem as Belvivex.App.ViewModels.Chk.CheckPayListItemViewModel).FirstOrDefault(i => i?.DocNo == docNo);
                    Assert.True(Ui.PumpUntil(() => Row() != null), docNo + " not listed");
                    // The grid row is found through its bound item, because Row() returns the view
                    // model, not the grid row.
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == Row()).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    Ui.Field<Button>(list, "_btnChangeStatus").PerformClick(); // its question answered Yes: pass
                    // The question counts as one message, so more than one means a further box. A
                    // status change away from Issued also ends the wait.
                    Ui.PumpUntil(() => messages.Count > 1 || Row()?.CheckPayStatusTypeId != (long)CheckPayStatusEnum.Issued);
                    Ui.PumpUntil(() => false, 1500); // a second box would show here
                }
            });
        }
        finally
        {
            SetActive(rows, true);
        }

        using var read = _app.CreateDbContext();
        var check = read.CheckPays.Include(c => c.CheckPayDetails).Single(c => c.DocNo == docNo);
        Assert.Equal((long)CheckPayStatusEnum.Issued, check.CheckPayStatusTypeId);
        Assert.Equal(new[] { (long)CheckPayStatusEnum.Issued }, check.CheckPayDetails.Select(d => d.CheckPayStatusTypeId));
        Assert.Equal(0, Documents(docNo, SystemDocType.CheckPayPassed));
        // Exactly one error box among the answered ones, and the cheque stays issued with only its
        // issued history row.
        Assert.Single(messages, m => m.StartsWith("خطا"));
    }

    /// <summary>Saves a new inventory count of the warehouse with the line from FrmInventoryCount.</summary>
    private void SaveInventoryCount(long warehouseId, InventoryCountDetailViewModel line)
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // Not disposed here. A successful SaveAsync is expected to close and dispose the
                // form, which the assert checks; otherwise the recorded boxes are the failure
                // text.
                var form = FormFactory.CreateInventoryCountForm(0, true);
                form.Show();
                // The document number filling in marks the end of the form's load.
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtDocNo").Text.Length > 0), "inventory count did not load");
                // What the warehouse picker and the product picker hand to the form.
                SetField(form, "_warehouseId", warehouseId);
                Ui.Field<System.ComponentModel.BindingList<InventoryCountDetailViewModel>>(form, "_details").Add(line);
                Ui.Field<MaskedTextBox>(form, "mtxtDocDate").Text = "1404/05/11";
                Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
                Assert.True(form.IsDisposed, string.Join(Environment.NewLine, messages));
            }
        });
    }

    /// <summary>A box unit of 12 of the product's main unit; its id.</summary>
    private long SeedBoxOf12(long productId)
    {
        using var db = _app.CreateDbContext();
        var box = new Units { Code = "B" + _tag, Name = "کارتن " + _tag, IsActive = true };
        // The box unit is added through the conversion's navigation property. Rate 12 means one
        // box is 12 of the product's main unit, as the box tests assume.
        db.Add(new ProductUnitConversions { CompanyId = 1, BranchId = 1, ProductId = productId, Unit = box, ConversionRate = 12, IsActive = true });
        Save(db);
        return box.Id;
    }

    /// <summary>The ids of the document type's active rows (AccDocConfigs).</summary>
    private List<long> ActiveDocumentRows(SystemDocType type)
    {
        using var db = _app.CreateDbContext();
        // The type id comes from AccDocTypeCache, which each caller's SeedCheques has just
        // rebuilt.
        var typeId = AccDocTypeCache.TryGetId(type);
        return db.AccDocConfigs.Where(c => c.AccDocTypeId == typeId && c.IsActive).Select(c => c.Id).ToList();
    }

    private void SetActive(List<long> configIds, bool active)
    {
        // Plain SaveChanges, because no rows are added and Save's step for added entities has
        // nothing to do.
        using var db = _app.CreateDbContext();
        foreach (var config in db.AccDocConfigs.Where(c => configIds.Contains(c.Id)))
            config.IsActive = active;
        db.SaveChanges();
    }

    /// <summary>The number of the paid cheque's accounting documents of the type.</summary>
    private int Documents(string docNo, SystemDocType type)
    {
        using var db = _app.CreateDbContext();
        // Single on the doc number, which carries the test's tag. It throws when no payment or
        // more than one payment matches.
        var id = db.CheckPays.Single(c => c.DocNo == docNo).Id;
        var typeId = AccDocTypeCache.TryGetId(type);
        return db.AccDocs.Count(a => a.SourceId == id && a.AccDocTypeId == typeId);
    }

    [Fact] // job: the paid cheque list opens (as the main window's menu creates it) with no box while the status box's change cancels its load
    public void Paid_cheque_list_opens_without_a_box_when_the_status_changes_during_its_load()
    {
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // Created but not shown until the lock is held, so its first load runs against the
                // locked table.
                using var list = FormFactory.CreateCheckPayListForm();
                var grid = Ui.Field<DataGridView>(list, "_dataGridView");
                // The paid cheques held locked, so the load is still running when the user picks another status.
                using (var locker = _app.CreateDbContext())
                using (locker.Database.BeginTransaction())
                {
                    locker.Database.ExecuteSqlRaw("LOCK TABLE chk.CheckPays IN ACCESS EXCLUSIVE MODE");
                    list.Show();
                    Ui.PumpUntil(() => false, 1000);
                    // Changing the status box while the first load is blocked starts another load
                    // on top of it.
                    Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "_toolbar").CmbSelectType.SelectedValue = 0L;
                    Ui.PumpUntil(() => false, 1000);
                }
                // Once the lock is released, a load finishes and binds the grid.
                Assert.True(Ui.PumpUntil(() => grid.DataSource != null), "paid cheques not loaded");
                Ui.PumpUntil(() => false, 1000);
            }
        });
        // Any box at all, including one raised by the superseded load, would be in messages.
        Assert.Empty(messages);
    }

    /// <summary>Types a description into the list's text dialog and presses OK.</summary>
    private static DialogResult TypeDescription(Form dialog)
    {
        // Single throws unless the dialog has exactly one text box. The typed text is a fixed word
        // followed by the dialog's title.
        Ui.Descendants(dialog).OfType<TextBox>().Single().Text = "توضیح " + dialog.Text;
        return DialogResult.OK;
    }

    [Fact] // job: a cheque book added in FrmCheckBookList gets its pages, listed in FrmCheckPagesList and one picked in FrmCheckPay
    public void Cheque_book_added_in_its_list_gets_its_pages()
    {
        SeedCheques();
        string account = "جاری ملت " + _tag, name = "دسته " + _tag;
        var messages = new List<string>();
        Ui.Run(() =>
        {
            // The modal pickers (the bank selector, FrmCheckPay's book and page lists) get the row of the account, the book, its first page.
            using (Dialogs.Answer(messages, f => f is FrmCustomMessageBox ? null : Pick(f, account, name, "500100")))
            {
                using var list = new Forms.Chk.CheckDefinitions.FrmCheckBookList(Factory);
                list.Show();
                Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "baseToolbar").BtnAdd.PerformClick();
                Forms.Chk.CheckDefinitions.FrmCheckBook? book = null;
                Assert.True(Ui.PumpUntil(() => (book = Application.OpenForms.OfType<Forms.Chk.CheckDefinitions.FrmCheckBook>().FirstOrDefault()) != null), "cheque book form did not open");
                Ui.Field<Button>(book!, "BtnBank").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(book!, "TxtBankAccountName").Text == account), "bank account not picked");
                Ui.Field<Button>(book!, "BtnFormat").PerformClick();
                // The test picks the format selector itself. The handler's Pick finds none of its
                // three texts there and leaves the form with None. This wait succeeds only once
                // Pick on the format text returns OK.
                Assert.True(Ui.PumpUntil(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name.StartsWith("FrmSelector") && f.Visible && Pick(f, "چک کاغذی") == DialogResult.OK)), "format not picked");
                Ui.Field<TextBox>(book!, "TxtName").Text = name;
                Ui.Field<TextBox>(book!, "TxtFirstPageSerial").Text = "500100";
                // Three pages from 500100, expected below as 500100, 500101 and 500102.
                Ui.Field<TextBox>(book!, "TxtPagesCount").Text = "3";
                Ui.Field<Button>(book!, "BtnSave").PerformClick();

                // Listed again after the save; its pages opened from the list's pages button.
                var grid = Ui.Field<DataGridView>(list, "dgvDataList");
                DataGridViewRow? row = null;
                // Waits until the list is enabled again and one of its rows shows the book's name.
                Assert.True(Ui.PumpUntil(() => list.Enabled && (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, name)))) != null),
                    "cheque book not listed " + string.Join(" | ", messages));
                grid.CurrentCell = row!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                Ui.Field<Button>(list, "btnCheckPages").PerformClick();
                using (var pages = Application.OpenForms.OfType<Forms.Chk.CheckDefinitions.FrmCheckPagesList>().Single())
                {
                    // The query is deferred, so each poll below reads the grid's current cells.
                    var cells = Ui.Field<DataGridView>(pages, "dataGridView1").Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>());
                    Assert.True(Ui.PumpUntil(() => new[] { "500100", "500101", "500102" }.All(s => cells.Any(c => c.Value?.ToString() == s))), "pages not listed " + string.Join(" | ", messages));
                }

                // FrmCheckPay's page button: the book is picked, then its first free page.
                using var pay = Ui.DateMask(FormFactory.CreateCheckPayForm(0, true), "TXTDocDate", "txtDueDate");
                pay.Show();
                Assert.True(Ui.PumpUntil(() => Ui.Field<CheckPays>(pay, "_viewModel") != null), "cheque payment form did not load");
                // The Dialogs handler answers this button: first the book list, matching the name,
                // then the page list, matching 500100.
                Ui.Field<Button>(pay, "btnSelectCheckPageNo").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(pay, "txtCheckPageNo").Text == "500100"), "no page offered " + string.Join(" | ", messages));
                Assert.Equal(name, Ui.Field<TextBox>(pay, "txtCheckBookNo").Text);
            }
        });
        Assert.Empty(messages);
    }

    [Fact] // job: a cheque book edited in FrmCheckBookList and given another bank account in its bank selector is saved with that account
    public void Cheque_book_edited_in_its_list_takes_the_picked_bank_account()
    {
        var (_, bankFloatAccountId, bankAccountId) = SeedCheques();
        string other = "جاری تجارت " + _tag, name = "دسته " + _tag;
        long bookId, otherId;
        using (var db = _app.CreateDbContext())
        {
            // A second account on the same bank float account, with a different name, for the
            // selector to pick.
            var account = new BankAccounts { CompanyId = 1, BranchId = 1, FloatAccountId = bankFloatAccountId, Code = "T" + _tag, Name = other, IsActive = true, UniqueId = Guid.NewGuid() };
            var book = new CheckBooks { CompanyId = 1, BranchId = 1, BankAccountId = bankAccountId, Name = name, CheckFormatId = 1, FrirsPageSerial = 3001, PagesCount = 1, IsActive = true, UniqueId = Guid.NewGuid() };
            book.CheckPages.Add(new CheckPages { CompanyId = 1, BranchId = 1, PageSerialNo = 3001, UniqueId = Guid.NewGuid() });
            db.AddRange(account, book);
            Save(db);
            (bookId, otherId) = (book.Id, account.Id);
        }

        var messages = new List<string>();
        Ui.Run(() =>
        {
            // The bank selector gets the row of the other account.
            using (Dialogs.Answer(messages, f => f is FrmCustomMessageBox ? null : Pick(f, other)))
            {
                using var list = new Forms.Chk.CheckDefinitions.FrmCheckBookList(Factory);
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "dgvDataList");
                DataGridViewRow? row = null;
                Assert.True(Ui.PumpUntil(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, name)))) != null), "cheque book not listed");
                grid.CurrentCell = row!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "baseToolbar").BtnEdit.PerformClick();
                Forms.Chk.CheckDefinitions.FrmCheckBook? book = null;
                Assert.True(Ui.PumpUntil(() => (book = Application.OpenForms.OfType<Forms.Chk.CheckDefinitions.FrmCheckBook>().FirstOrDefault()) != null), "cheque book form did not open");
                Ui.Field<Button>(book!, "BtnBank").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(book!, "TxtBankAccountName").Text == other), "bank account not picked");
                // The edit is saved with the account the selector picked.
                Ui.Field<Button>(book!, "BtnSave").PerformClick();
                // Listed again after the save, with the picked account.
                Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, other)))),
                    "cheque book not listed with the picked account " + string.Join(" | ", messages));
            }
        });
        using var read = _app.CreateDbContext();
        // The book's stored account is now the second one.
        Assert.Equal(otherId, read.CheckBooks.Single(b => b.Id == bookId).BankAccountId);
        Assert.Empty(messages);
    }

    [Fact] // job: the stock lists and reports and the cheque book lists open (as the main window's menu creates them) with their saved rows
    public async Task Stock_reports_and_cheque_book_lists_open_with_their_rows()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        var docId = await StockDocAsync(warehouseId, productId, unitId, 7, 1000, InYear);
        var (_, _, bankAccountId) = SeedCheques();
        long bookId;
        string docNo;
        using (var db = _app.CreateDbContext())
        {
            var book = new CheckBooks { CompanyId = 1, BranchId = 1, BankAccountId = bankAccountId, Name = "دسته " + _tag, CheckFormatId = 1, FrirsPageSerial = 2001, PagesCount = 1, IsActive = true, UniqueId = Guid.NewGuid() };
            book.CheckPages.Add(new CheckPages { CompanyId = 1, BranchId = 1, PageSerialNo = 2001, UniqueId = Guid.NewGuid() });
            db.CheckBooks.Add(book);
            Save(db);
            bookId = book.Id;
            docNo = db.StockDocs.Single(d => d.Id == docId).DocNo;
        }

        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            {
                // Each form is paired with a text one of its grid cells should contain: the
                // warehouse code, the receipt's number in the cardex, the product code in both
                // inventory reports, the book's name and its page serial.
                var lists = new (Form Form, string Shown)[]
                {
                    (new FrmWarehouseList(Factory), "W" + _tag), (new Forms.Reports.Stk.FrmWarehouseCardex(Factory, productId, warehouseId), docNo),
                    (new Forms.Reports.Stk.FrmInventoryReport(Factory, _app.Services.GetRequiredService<IStockDocService>()), "K" + _tag),
                    (new Forms.Reports.Stk.FrmInventoryAmountReport(Factory), "K" + _tag),
                    (new Forms.Chk.CheckDefinitions.FrmCheckBookList(Factory), "دسته " + _tag), (new Forms.Chk.CheckDefinitions.FrmCheckPagesList(bookId, Factory), "2001"),
                };
                foreach (var (form, shown) in lists)
                {
                    // Disposes each form before the next one is shown.
                    using (form)
                    {
                        form.Show();
                        // Searches every grid in the form and matches a substring of each cell's
                        // text.
                        Assert.True(Ui.PumpUntil(() => Ui.Descendants(form).OfType<DataGridView>().SelectMany(g => g.Rows.Cast<DataGridViewRow>())
                            .Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => (c.Value?.ToString() ?? "").Contains(shown)))),
                            form.GetType().Name + " shows no rows " + string.Join(" | ", messages));
                    }
                }
                // The cheque book list's live search keeps the book whose name is typed.
                using (var books = new Forms.Chk.CheckDefinitions.FrmCheckBookList(Factory))
                {
                    books.Show();
                    var grid = Ui.Field<DataGridView>(books, "dgvDataList");
                    Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "cheque books not listed");
                    // The book's name is typed into the live search. The wait that follows lets
                    // the filter apply before the book is looked for again.
                    Ui.Field<Belvivex.App.Controls.BaseToolbar>(books, "baseToolbar").TxtLiveSearch.Text = "دسته " + _tag;
                    Ui.PumpUntil(() => false, 1500);
                    Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, "دسته " + _tag)))),
                        "live search lost the cheque book " + string.Join(" | ", messages));
                }
            }
        });
        Assert.Empty(messages);
    }

    [Fact] // job: the warehouse cardex searched for a document shows that document with the running stock of every movement before it
    public async Task Warehouse_cardex_search_keeps_the_running_stock()
    {
        var (productId, unitId, warehouseId, _) = SeedProduct();
        // 7 and then 3 a day later, so the running stock at the later document is 10.
        var firstId = await StockDocAsync(warehouseId, productId, unitId, 7, 1000, InYear);
        var laterId = await StockDocAsync(warehouseId, productId, unitId, 3, 1000, InYear.AddDays(1));
        string firstNo, docNo;
        using (var db = _app.CreateDbContext())
        {
            firstNo = db.StockDocs.Single(d => d.Id == firstId).DocNo;
            docNo = db.StockDocs.Single(d => d.Id == laterId).DocNo;
        }

        var messages = new List<string>();
        Ui.Run(() =>
        {
            using (Dialogs.Answer(messages))
            using (var cardex = new Forms.Reports.Stk.FrmWarehouseCardex(Factory, productId, warehouseId))
            {
                cardex.Show();
                var grid = Ui.Field<DataGridView>(cardex, "dgvMain");
                Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["DocNo"].Value, docNo))), "cardex not loaded " + string.Join(" | ", messages));
                // Searching for the later document's number is expected to hide the earlier row.
                Ui.Field<Belvivex.App.Controls.BaseToolbar>(cardex, "baseToolbar").TxtLiveSearch.Text = docNo;
                Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["DocNo"].Value, docNo))
                    && !grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["DocNo"].Value, firstNo))), "search does not narrow the cardex " + string.Join(" | ", messages));
                // Its stock column still reads 7 + 3 = 10, so the hidden earlier movement still
                // counts in the running total.
                Assert.Equal(10m, Convert.ToDecimal(grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["DocNo"].Value, docNo)).Cells["StockQuantity"].Value));
            }
        });
        Assert.Empty(messages);
    }

    /// <summary>
    /// Picks, as a user's double-click does, the first row of a picker (a selector's grid or a list box) that shows one
    /// of the texts; None while none is listed yet.
    /// </summary>
    private static DialogResult Pick(Form picker, params string[] texts)
    {
        // A substring match on a cell's or an item's text. Null values never match.
        bool Shows(object? value) => texts.Any(t => value?.ToString()?.Contains(t) == true);
        // For a list box, the index of the first matching item is used. -1 clears the selection
        // and gives None. OK lets the Dialogs handler close the picker.
        if (Ui.Descendants(picker).OfType<ListBox>().FirstOrDefault() is { } list)
            return (list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(Shows)) < 0 ? DialogResult.None : DialogResult.OK;
        // Otherwise the first grid is used; First throws when the picker has neither a list box
        // nor a grid.
        var grid = Ui.Descendants(picker).OfType<DataGridView>().First();
        var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => Shows(c.Value)));
        if (row == null) return DialogResult.None;
        // Selected through a visible cell, because setting CurrentCell to a hidden cell throws.
        grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        // SelectCurrentItem acts on the current row the way a double-click would. The picker's
        // resulting DialogResult is returned; None means it did not close and is tried again.
        Ui.Call(picker, "SelectCurrentItem");
        return picker.DialogResult;
    }

    /// <summary>
    /// Answers message boxes Yes/OK (their texts are kept) and cancels other modal dialogs; <paramref name="answer"/>,
    /// where it gives a result, answers first (None: not ready, asked again on the next tick).
    /// </summary>
    private static class Dialogs
    {
        public static IDisposable Answer(List<string> messages, Func<Form, DialogResult?>? answer = null)
        {
            // Forms already answered, so a dialog still open on the next tick while it closes is
            // not answered twice.
            var handled = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread. It runs while the test pumps messages and
            // inside a dialog's own modal loop, so it can touch the forms directly.
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                // Works on a copy of OpenForms, because setting DialogResult closes forms and
                // would change the collection during the loop.
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (handled.Contains(form) || !form.Visible || !form.Modal) continue;
                    // The custom answer wins when it returns a value. Null falls back to Yes for
                    // message boxes and Cancel for anything else.
                    var result = answer?.Invoke(form) ?? (form is FrmCustomMessageBox ? DialogResult.Yes : DialogResult.Cancel);
                    // None means not ready yet, for example a picker whose rows have not loaded.
                    // The form stays unmarked and is asked again.
                    if (result == DialogResult.None) continue;
                    handled.Add(form);
                    if (form is FrmCustomMessageBox)
                        messages.Add(form.Text + ": " + typeof(FrmCustomMessageBox).GetField("_message", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form));
                    // Setting DialogResult on a modal form closes it. This is skipped when the
                    // answer (x, esc or Pick) has already left that result.
                    if (form.DialogResult != result) form.DialogResult = result;
                }
            };
            timer.Start();
            // Disposing the returned object stops and frees the timer, so dialogs after the using
            // block are no longer answered.
            return new Stop(timer);
        }

        private sealed class Stop : IDisposable
        {
            private readonly System.Windows.Forms.Timer _timer;
            public Stop(System.Windows.Forms.Timer timer) => _timer = timer;
            public void Dispose() { _timer.Stop(); _timer.Dispose(); }
        }
    }
}
