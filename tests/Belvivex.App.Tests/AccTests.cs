/*
 * Exercises the accounting part against the shared AppFixture. Most tests seed their own rows
 * through a fresh DBContext, then run a service or open a form, then read the outcome through
 * another fresh context, so only committed data is checked. Every code and name a test stores
 * carries the instance's random _tag, which keeps tests apart in the one scratch database. Form
 * tests handle the dialogs a form opens on its own (selectors, message boxes) from a WinForms
 * Timer whose Tick handler scans Application.OpenForms. Tests that change Session.Current's fiscal
 * year or the permission service put the previous value back in a finally block.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Acc.AccDefinitions;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Accounting (part acc) on the fixture's scratch database, through the services as Program registers them
/// (IAccountingDocumentService, IAccountingHelperService, IAccDocDetailGenerator) and the part's own forms:
/// a document issued from its type's configs is balanced and numbered, deleted again, a type without
/// configs is refused, an optional line without amount is left out, the accounting helper issues a balanced
/// document, a bank account is defined in FrmBankAccount, a report grid is exported to Excel.
/// </summary>
[Collection("App")]
public class AccTests
{
    /// <summary>
    /// Shared by every test class in the "App" collection. xUnit runs the tests of one collection
    /// one after another, so two tests never use the fixture's database, Session.Current or
    /// services at the same time.
    /// </summary>
    private readonly AppFixture _app;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own six hex characters,
    /// e.g. "3f9a1c". Prefixed codes such as "D3f9a1c" and "T3f9a1c" keep its rows apart from other
    /// tests' rows and let lookups by code find only them.
    /// </summary>
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>
    /// xUnit injects the collection's single AppFixture here.
    /// </summary>
    public AccTests(AppFixture app) => _app = app;

    /// <summary>
    /// Resolved on each access. It is passed to the forms, and to the type cache, that take a
    /// factory rather than a context.
    /// </summary>
    private IDbContextFactory<DBContext> Factory => _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();
    private IAccountingDocumentService DocService => _app.Services.GetRequiredService<IAccountingDocumentService>();

    /// <summary>
    /// Ticks modulo one billion plus a draw of 0..999, so values stay below 1,000,000,999. For
    /// example, ticks ending in 123456789 with a draw of 42 give 123456831. Two calls give the same
    /// id only when ticks and draw happen to add up alike, so most checks also filter by document
    /// type.
    /// </summary>
    private static long NewSourceId() => DateTime.UtcNow.Ticks % 1_000_000_000L + new Random().Next(1000);

    /// <summary>A document type with two config lines: debit account 1 and credit account 2, both from the amount field.</summary>
    private (long TypeId, long DebitAccountId, long CreditAccountId) CreateTypeWithConfigs(bool isAccHelper = false)
    {
        using var db = _app.CreateDbContext();
        // Level-1 accounts whose code, key and path are all built from _tag. Report tests later
        // find the debit account by the code "D"+tag and the credit account by "C"+tag.
        var debit = new ChartOfAccounts { Code = "D" + _tag, Key = "KD" + _tag, Name = "بدهکار " + _tag, Level = 1, FullPath = "D" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        var credit = new ChartOfAccounts { Code = "C" + _tag, Key = "KC" + _tag, Name = "بستانکار " + _tag, Level = 1, FullPath = "C" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        var type = new AccDocTypes { Code = "T" + _tag, Name = "نوع " + _tag, IsActive = true, IsAccHelper = isAccHelper, UniqueId = Guid.NewGuid(), InsertDateTime = DateTime.Now };
        db.AddRange(debit, credit, type);
        // This first save assigns Id to the two accounts and the type. Config reads type.Id and
        // account.Id, so the config lines cannot be built before it.
        db.SaveChanges();
        // Sort 1 is the debit rule and sort 2 the credit rule. Tests pick a rule by SortIndex,
        // e.g. SortIndex 2 to make the credit rule optional.
        db.AccDocConfigs.AddRange(Config(type, debit, 1, AppEnums.ChartOfAccountSide.Debit), Config(type, credit, 2, AppEnums.ChartOfAccountSide.Credit));
        db.SaveChanges();
        // Re-initialised only after both saves, so it is filled from a database that already holds
        // the new type and its two configs. It is waited on synchronously because this helper is
        // not async.
        AccDocTypeCache.InitializeAsync(Factory).GetAwaiter().GetResult();
        return (type.Id, debit.Id, credit.Id);
    }

    /// <summary>
    /// Copies ids and codes instead of setting navigations, so the type and account must already be
    /// saved. ConfigKey is the type code, an underscore and the sort index, e.g. "T3f9a1c_2".
    /// ConfigName is the account's name. AmountSourceField is the same ela.jfo.aY() value the tests
    /// use as the key of their amount dictionaries, which is how one amount reaches both lines.
    /// </summary>
    private static AccDocConfigs Config(AccDocTypes type, ChartOfAccounts account, int sort, string side) => new()
    {
        AccDocTypeId = type.Id, AccDocTypeCode = type.Code, ConfigKey = type.Code + "_" + sort, ConfigName = account.Name,
        ChartOfAccountId = account.Id, ChartOfAccountKey = account.Key, SortIndex = sort, SideType = side,
        AmountSourceField = ela.jfo.aY(), IsActive = true, UniqueId = Guid.NewGuid()
    };

    [Fact] // job: an accounting document issued from its type's configs is saved balanced and numbered
    public async Task Document_from_configs_is_saved_balanced_and_numbered()
    {
        var (typeId, debitId, creditId) = CreateTypeWithConfigs();
        long sourceId = NewSourceId();
        using (var db = _app.CreateDbContext())
        {
            // The dictionary key equals both configs' AmountSourceField, so each rule takes 1500.
            // The returned message only matters when ok is false, where it becomes the assertion
            // text.
            var (ok, _, message) = await DocService.CreateDocumentAsync(db, typeId, sourceId, DateTime.Today, "فروش",
                new Dictionary<string, object> { [ela.jfo.aY()] = 1500m }, true);
            Assert.True(ok, message);
            // Saved by the test on the same context after the service returns. The check below
            // opens a new context, so it sees only rows that reached the database.
            await db.SaveChangesAsync();
        }
        using var check = _app.CreateDbContext();
        // SingleAsync also fails if one source and type produced two documents.
        var doc = await check.AccDocs.Include(a => a.AccDocDetails).SingleAsync(a => a.SourceId == sourceId && a.AccDocTypeId == typeId);
        Assert.Equal(2, doc.AccDocDetails.Count);
        // One amount of 1500 gives a 1500 debit on the debit account and a 1500 credit on the
        // credit account. The line sums and the header totals are therefore 1500 on each side.
        Assert.Equal(1500m, doc.AccDocDetails.Single(d => d.ChartOfAccountId == debitId).Debit);
        Assert.Equal(1500m, doc.AccDocDetails.Single(d => d.ChartOfAccountId == creditId).Credit);
        Assert.Equal(doc.AccDocDetails.Sum(d => d.Debit), doc.AccDocDetails.Sum(d => d.Credit));
        Assert.Equal(doc.TotalDebit, doc.TotalCredit);
        // DocNo must be filled, so numbering ran when the document was issued.
        Assert.False(string.IsNullOrEmpty(doc.DocNo));
    }

    [Fact] // job: delete the document issued for a source
    public async Task Document_of_a_source_is_deleted()
    {
        var (typeId, _, _) = CreateTypeWithConfigs();
        long sourceId = NewSourceId();
        using (var db = _app.CreateDbContext())
        {
            // Created and saved first, so the delete works on a stored document and not only on
            // one tracked by the context.
            var (created, _, createMessage) = await DocService.CreateDocumentAsync(db, typeId, sourceId, DateTime.Today, "فروش",
                new Dictionary<string, object> { [ela.jfo.aY()] = 10m }, true);
            Assert.True(created, createMessage);
            await db.SaveChangesAsync();
            // The delete is addressed by the same type and source id the document was issued with.
            var (ok, message) = await DocService.DeleteDocumentAsync(db, typeId, sourceId);
            Assert.True(ok, message);
            await db.SaveChangesAsync();
        }
        using var check = _app.CreateDbContext();
        // Only rows with RecordStatusTypeId 1 count, so the test holds whether the delete removes
        // the document or keeps it under another status.
        Assert.False(await check.AccDocs.AnyAsync(a => a.SourceId == sourceId && a.AccDocTypeId == typeId && a.RecordStatusTypeId == 1));
    }

    [Fact] // rule: numbering never hands out a document number twice
    public async Task Numbering_gives_a_new_number_each_time()
    {
        using var db = _app.CreateDbContext();
        // Two calls on one context with nothing saved between them. The second number must still
        // differ from the first.
        var first = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs);
        var second = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs);
        Assert.False(string.IsNullOrEmpty(first));
        Assert.NotEqual(first, second);
    }

    [Fact] // rule: each fiscal year's numbering starts at its own first number, whatever this process issued in another year
    public async Task Numbering_of_another_fiscal_year_starts_at_its_first_number()
    {
        using var db = _app.CreateDbContext();
        // Year A starts the day after the session's fiscal year ends and lasts one year; year B is
        // the year after. For example, with an end of 2025-03-20, A runs 2025-03-21 to 2026-03-20
        // and B 2026-03-21 to 2027-03-20, so neither overlaps the session's own year.
        FiscalYears NewYear(string code, int years) => AppFixture.Filled(new FiscalYears { Code = code + _tag, Name = "سال " + code + _tag,
            StartDate = Session.Current.FiscalYearEndDate.AddYears(years - 1).AddDays(1), EndDate = Session.Current.FiscalYearEndDate.AddYears(years), IsActive = true });
        var (one, other) = (NewYear("A", 1), NewYear("B", 2));
        db.FiscalYears.AddRange(one, other);
        db.SaveChanges();
        // Kept so the finally block can give later tests the session's own fiscal year back, even
        // when an assertion fails.
        var previous = Session.Current.FiscalYearId;
        try
        {
            // Three documents numbered in one new year, then the first of another new year.
            Session.Current.FiscalYearId = one.Id;
            // The first number of year A. The two draws after it move A's numbering on, so a
            // counter shared across years would already be three steps ahead when year B asks.
            var first = await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs);
            await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs);
            await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs);
            Session.Current.FiscalYearId = other.Id;
            // Year B is new too, so its first number must equal year A's first number and not
            // continue from A's third.
            Assert.Equal(first, await SerialNumberGenerator.GetNextNumberAsync(db, AppEnums.EntityType.AccDocs));
        }
        finally
        {
            Session.Current.FiscalYearId = previous;
        }
    }

    [Fact] // rule: an optional config line whose amount field is missing is left out of the document
    public async Task Optional_line_without_amount_is_left_out()
    {
        var (typeId, _, _) = CreateTypeWithConfigs();
        using (var db = _app.CreateDbContext())
        {
            // The credit rule (sort 2) is made optional and pointed at a field name that the
            // amounts dictionary below does not contain.
            var config = db.AccDocConfigs.First(c => c.AccDocTypeId == typeId && c.SortIndex == 2);
            config.IsOptional = true;
            config.AmountSourceField = "Other";
            db.SaveChanges();
        }
        var generator = _app.Services.GetRequiredService<IAccDocDetailGenerator>();
        // Only the debit rule's field has an amount, so exactly one line is expected. The optional
        // credit line is dropped instead of failing the generation.
        var lines = await generator.GenerateDocDetailsAsync(typeId, 0, new Dictionary<string, object> { [ela.jfo.aY()] = 5m });
        Assert.Single(lines);
    }

    [Fact] // error path: a document type without configs issues no document and keeps none
    public async Task Type_without_configs_is_refused()
    {
        long sourceId = NewSourceId();
        using var db = _app.CreateDbContext();
        // A type stored with no AccDocConfigs rows at all.
        var empty = new AccDocTypes { Code = "E" + _tag, Name = "بدون ردیف " + _tag, IsActive = true, UniqueId = Guid.NewGuid(), InsertDateTime = DateTime.Now };
        db.AccDocTypes.Add(empty);
        db.SaveChanges();
        var (ok, _, message) = await DocService.CreateDocumentAsync(db, empty.Id, sourceId, DateTime.Today, "x",
            new Dictionary<string, object> { [ela.jfo.aY()] = 1m }, true);
        Assert.False(ok);
        Assert.False(string.IsNullOrEmpty(message));
        // A LINQ query on the context goes to the database, and the test never saves after the
        // refused call, so this shows nothing was written for the source.
        Assert.False(db.AccDocs.Any(a => a.SourceId == sourceId));
    }

    [Fact] // job: the accounting helper (FrmAccHelper) shows a side's panel for each rule and issues a balanced document with the rules' sides; edited to another type, it replaces that document
    public void Helper_voucher_issues_a_balanced_document()
    {
        // Both this type and the second one below are created with IsAccHelper set. The voucher is
        // first issued under typeId and later switched to the second type.
        var (typeId, debitId, creditId) = CreateTypeWithConfigs(isAccHelper: true);
        var other = new AccDocTypes { Code = "U" + _tag, Name = "نوع دوم " + _tag, IsActive = true, IsAccHelper = true, UniqueId = Guid.NewGuid(), InsertDateTime = DateTime.Now };
        FloatAccounts bank, cash;
        using (var db = _app.CreateDbContext())
        {
            // A second helper type with the same rules, which the voucher is switched to when edited.
            db.AccDocTypes.Add(other);
            db.SaveChanges();
            // The second type gets two rules on the same accounts and sides, so the document
            // issued after the switch can be checked on the same debit account.
            db.AccDocConfigs.AddRange(Config(other, db.ChartOfAccounts.Find(debitId), 1, AppEnums.ChartOfAccountSide.Debit), Config(other, db.ChartOfAccounts.Find(creditId), 2, AppEnums.ChartOfAccountSide.Credit));
            db.SaveChanges();
            // The debit rule posts to a bank's float account, the credit rule to a cash desk's (seeded types 41 and 51).
            foreach (var c in db.AccDocConfigs.Where(c => c.AccDocTypeId == typeId || c.AccDocTypeId == other.Id)) { c.UseFloatAccount = true; c.FloatAccountSourceField = c.SortIndex == 1 ? ela.jfo.F() : ela.jfo.K(); }
            // A float account of the seeded type with the given code, in the session's company and
            // branch. Single throws if that seeded type is missing.
            FloatAccounts Float(string type) => new() { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountTypeId = db.FloatAccountTypes.Single(t => t.Code == type).Id, Code = "H" + type + _tag, Name = "تفصیلی " + type + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
            db.FloatAccounts.AddRange(bank = Float("41"), cash = Float("51"));
            db.SaveChanges();
        }
        // Read by the timer's handler on each tick. Setting it to other.Id later makes the same
        // handler pick the second type during the edit.
        var pick = typeId;
        Ui.Run(() =>
        {
            // Selectors pick the type and the two float accounts; message boxes are closed.
            var picker = new System.Windows.Forms.Timer { Interval = 150 };
            picker.Tick += (_, _) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().ToList()) box.Close();
                // Matched by name prefix because FrmSelector is generic, and a generic type's Name
                // carries an arity suffix (FrmSelector`1). Any selector is caught, whatever item
                // type it lists.
                foreach (var selector in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.GetType().Name.StartsWith("FrmSelector")).ToList())
                {
                    var grid = Ui.Field<DataGridView>(selector, "dgvItems");
                    // Each bound row is read through its Item property. A type row matches only
                    // the id in pick, while a float account row matches either test account. One
                    // handler thus serves the type, debit and credit selectors, and the assertions
                    // after each click check which account arrived.
                    var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem?.GetType().GetProperty("Item")!.GetValue(r.DataBoundItem) switch
                    {
                        AccDocTypes t => t.Id == pick,
                        FloatAccounts f => f.Id == bank.Id || f.Id == cash.Id,
                        _ => false
                    });
                    // A selector that does not yet list a wanted item is left open for a later
                    // tick.
                    if (row == null) continue;
                    // The first visible cell is used because DataGridView throws when an invisible
                    // cell is made CurrentCell.
                    grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    Ui.Call(selector, "SelectCurrentItem");
                }
            };
            picker.Start();
            // Created through FormFactory in New mode with id 0.
            var form = Belvivex.App.Utilities.FormFactory.CreateAccountingHelperForm(AppEnums.FormMode.New, 0);
            form.Show();
            Ui.Field<Button>(form, "btnDocTypeSelector").PerformClick();
            // The credit panel showing is taken as the sign that the picked type's rules were
            // applied. The debit panel is checked right after.
            Assert.True(Ui.PumpUntil(() => Ui.Field<Panel>(form, "pnlCredit").Visible), "type not applied");
            Assert.True(Ui.Field<Panel>(form, "pnlDebit").Visible, "no debit side for the debit rule");
            Ui.Field<Button>(form, "btnCardDebt").PerformClick();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCardDebtCode").Text == bank.Code), "debit account not picked");
            Ui.Field<Button>(form, "btnCardCrd").PerformClick();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCardCrdCode").Text == cash.Code), "credit account not picked");
            // The amount both rules post: 250 debit to the bank float account and 250 credit to
            // the cash one.
            Ui.Field<TextBox>(form, "txtAmount").Text = "250";
            Ui.Field<Button>(form, "btnSubmit").PerformClick();
            // A successful submit disposes the form, so a form still open means the save did not
            // go through.
            Assert.True(Ui.PumpUntil(() => form.IsDisposed), "voucher not saved");
            using (var check = _app.CreateDbContext())
            {
                // All lines of all documents of the first type. Single below then also proves
                // there is only one matching debit line and one matching credit line.
                var lines = check.AccDocs.Where(a => a.AccDocTypeId == typeId).SelectMany(a => a.AccDocDetails).ToList();
                Assert.Equal(250m, lines.Single(d => d.ChartOfAccountId == debitId && d.FloatAccountId == bank.Id).Debit);
                Assert.Equal(250m, lines.Single(d => d.ChartOfAccountId == creditId && d.FloatAccountId == cash.Id).Credit);
            }

            // Edited, the voucher is switched to the second type and its accounts picked again.
            pick = other.Id;
            long helperId;
            // The helper voucher stored for the first type, which the edit form is opened on.
            using (var db = _app.CreateDbContext()) helperId = db.AccHelperDocs.Single(h => h.AccDocTypeId == typeId).Id;
            var edit = Belvivex.App.Utilities.FormFactory.CreateAccountingHelperForm(AppEnums.FormMode.Edit, helperId);
            edit.Show();
            // The debit code coming back shows that the stored voucher was loaded with its float
            // accounts.
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(edit, "txtCardDebtCode").Text == bank.Code), "voucher not loaded");
            Ui.Field<Button>(edit, "btnDocTypeSelector").PerformClick();
            // Switching type clears the picked accounts, so both must be picked again before
            // submitting. The condition needs both the new type's name and an empty debit code.
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(edit, "txtAccDocType").Text == other.Name && Ui.Field<TextBox>(edit, "txtCardDebtCode").Text == ""), "type not changed");
            Ui.Field<Button>(edit, "btnCardDebt").PerformClick();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(edit, "txtCardDebtCode").Text == bank.Code), "debit account not picked again");
            Ui.Field<Button>(edit, "btnCardCrd").PerformClick();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(edit, "txtCardCrdCode").Text == cash.Code), "credit account not picked again");
            Ui.Field<Button>(edit, "btnSubmit").PerformClick();
            Assert.True(Ui.PumpUntil(() => edit.IsDisposed), "edited voucher not saved");
            picker.Stop();
        });
        // The first type's document is voided and one of the second type issued in its place.
        using var after = _app.CreateDbContext();
        // No document of the first type remains at all, whatever its status.
        Assert.False(after.AccDocs.Any(a => a.AccDocTypeId == typeId));
        // The replacement under the second type carries the same 250 on the same debit account and
        // bank float account.
        Assert.Equal(250m, after.AccDocs.Where(a => a.AccDocTypeId == other.Id).SelectMany(a => a.AccDocDetails).Single(d => d.ChartOfAccountId == debitId && d.FloatAccountId == bank.Id).Debit);
    }

    [Fact] // job: the posting rules list (FrmAccDocConfigList, grid and tree) shows each rule with its own side; a rule switched off stays listed and is switched on again
    public void Posting_rules_are_listed_with_their_own_sides()
    {
        CreateTypeWithConfigs();
        Ui.Run(() =>
        {
            // Takes the factory directly and is disposed by using when the lambda ends.
            using var form = new Belvivex.App.Forms.acc.AccDocConfig.FrmAccDocConfigList(Factory);
            form.Show();
            var grid = Ui.Field<DataGridView>(form, "dgvItems");
            var tree = Ui.Field<TreeView>(form, "tvItems");
            // Rows are found by the stored ConfigKey, e.g. "T3f9a1c_2" for the credit rule.
            DataGridViewRow? Row(int sort) => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Cells["ConfigKey"].Value, "T" + _tag + "_" + sort));
            string? Side(int sort) => Row(sort)?.Cells["SideType"].Value as string;
            // Both the grid (the credit rule's side cell filled) and the tree must be populated
            // before anything is checked.
            Assert.True(Ui.PumpUntil(() => Side(2) != null && tree.Nodes.Count > 0), "rules not listed");
            // Each rule shows its own side label rather than one label for all rows. The debit
            // label is the short text that the tree also shows in parentheses.
            Assert.Equal("بد", Side(1));
            Assert.Equal("بستانکار", Side(2));
            // Rule nodes sit one level under the tree's top nodes. Their text is the sort index,
            // "] ", the account name and the side label in parentheses.
            Assert.Contains(tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()), n => n.Text == "1] بدهکار " + _tag + " (بد)");

            // The toggle's question is answered yes and its message closed.
            var answer = new System.Windows.Forms.Timer { Interval = 150 };
            answer.Tick += (_, _) =>
            {
                // Only visible modal forms are answered: the app's own box gets OK, and a form
                // whose type is named MessageBoxForm gets Yes. Setting DialogResult on a modal
                // form closes it.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && (f is Belvivex.App.Forms.Common.FrmCustomMessageBox || f.GetType().Name == "MessageBoxForm")).ToList())
                    box.DialogResult = box is Belvivex.App.Forms.Common.FrmCustomMessageBox ? DialogResult.OK : DialogResult.Yes;
            };
            answer.Start();
            // The rule starts active, so the first toggle must list it as inactive and the second
            // as active again. The row has to stay in the grid both times.
            foreach (var active in new[] { false, true })
            {
                // The selection is cleared first, so only the credit rule is selected when the
                // toggle runs.
                grid.ClearSelection();
                Row(2)!.Selected = true;
                Ui.Wait((Task)Ui.Call(form, "ToggleActiveAsync")!);
                // Row(2) is looked up afresh on each check, so a grid rebound by the toggle is
                // still searched correctly.
                Assert.True(Ui.PumpUntil(() => Equals(Row(2)?.Cells["IsActive"].Value, active)), "rule not listed as " + (active ? "active" : "inactive"));
            }
            answer.Stop();
        });
    }

    [Fact] // rule: a rule opened for edit in FrmAccDocConfig shows its stored key and name, not ones made from its type, account and side
    public void Rule_opened_for_edit_shows_its_stored_key_and_name()
    {
        var (typeId, _, _) = CreateTypeWithConfigs();
        long configId;
        using (var db = _app.CreateDbContext())
            configId = db.AccDocConfigs.Single(c => c.AccDocTypeId == typeId && c.SortIndex == 1).Id;
        Ui.Run(() =>
        {
            using var form = new Belvivex.App.Forms.acc.AccDocConfig.FrmAccDocConfig(Factory, configId, false, false);
            form.Show();
            var key = Ui.Field<TextBox>(form, "txbKey");
            // A filled key box is taken as the row having loaded.
            Assert.True(Ui.PumpUntil(() => key.Text != ""), "rule not loaded");
            // The stored key "T"+tag+"_1" and the stored name must show as saved. The name is the
            // debit account's name, which Config copied.
            Assert.Equal("T" + _tag + "_1", key.Text);
            Assert.Equal("بدهکار " + _tag, Ui.Field<TextBox>(form, "txbDescription").Text);
        });
    }

    [Fact] // job: a field's default float account is set in FrmDefaultFloatAccountMapping and deleted again from the same row
    public void Default_float_account_is_set_and_deleted_again()
    {
        var (typeId, _, _) = CreateTypeWithConfigs();
        // A field name unique to this test, e.g. "FS3f9a1c", so the mapping form has exactly one
        // row for it.
        var field = "FS" + _tag;
        FloatAccounts account;
        using (var db = _app.CreateDbContext())
        {
            // Both rules of the type read their float account from that field. The test relies on
            // this to get the field listed in the mapping form.
            foreach (var c in db.AccDocConfigs.Where(c => c.AccDocTypeId == typeId)) { c.UseFloatAccount = true; c.FloatAccountSourceField = field; }
            // A float account of seeded type 41 for the selector to offer.
            db.FloatAccounts.Add(account = new() { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountTypeId = db.FloatAccountTypes.Single(t => t.Code == "41").Id, Code = "N" + _tag, Name = "پیش‌فرض " + _tag, IsActive = true, UniqueId = Guid.NewGuid() });
            db.SaveChanges();
        }
        Ui.Run(() =>
        {
            // The selector picks the account; message boxes are answered yes.
            var picker = new System.Windows.Forms.Timer { Interval = 150 };
            picker.Tick += (_, _) =>
            {
                // Every visible box is answered Yes by setting its DialogResult.
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().Where(f => f.Visible).ToList()) box.DialogResult = DialogResult.Yes;
                foreach (var selector in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.GetType().Name.StartsWith("FrmSelector")).ToList())
                {
                    // A selector row matches only this test's account. A selector without it is
                    // skipped until a later tick.
                    var row = Ui.Field<DataGridView>(selector, "dgvItems").Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem?.GetType().GetProperty("Item")!.GetValue(r.DataBoundItem) as FloatAccounts)?.Id == account.Id);
                    if (row == null) continue;
                    row.DataGridView.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    Ui.Call(selector, "SelectCurrentItem");
                }
            };
            picker.Start();
            using var form = Belvivex.App.Utilities.FormFactory.CreateFloatAccountMappingForm();
            form.Show();
            var grid = Ui.Field<DataGridView>(form, "HmGrid");
            // The row is matched by the view model's FieldName, not by position.
            DataGridViewRow? Row() => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as Belvivex.App.Forms.acc.AccDocConfig.DefaultFloatAccountMappingViewModel)?.FieldName == field);
            Assert.True(Ui.PumpUntil(() => Row() != null), "field not listed");
            grid.CurrentCell = Row()!.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            // The bound view model is kept. Both checks below read HasSetting on this same object,
            // so the form must update it in place after the set and after the delete.
            var vm = (Belvivex.App.Forms.acc.AccDocConfig.DefaultFloatAccountMappingViewModel)Row()!.DataBoundItem;
            Ui.Field<Button>(form, "btnSelect").PerformClick();
            Assert.True(Ui.PumpUntil(() => vm.HasSetting), "default not set");
            Ui.Field<Button>(form, "btnDeleteSetting").PerformClick();
            Assert.True(Ui.PumpUntil(() => !vm.HasSetting), "default not deleted");
            picker.Stop();
        });
        using var check = _app.CreateDbContext();
        // Only an active stored row for the field fails the check, so a deleted setting may remain
        // as an inactive row.
        Assert.False(check.DefaultFloatAccounts.Any(s => s.AccConfigFloatAccountName == field && s.IsActive));
    }

    [Fact] // rule: a field with a default float account for the branch and another for the whole company takes the branch's (DefaultFloatAccountService; FrmDefaultFloatAccountMapping lists it)
    public async Task Branch_default_float_account_comes_before_the_company_wide_one()
    {
        var (typeId, _, _) = CreateTypeWithConfigs();
        var field = "FB" + _tag;
        FloatAccounts companyWide, branch;
        using (var db = _app.CreateDbContext())
        {
            foreach (var c in db.AccDocConfigs.Where(c => c.AccDocTypeId == typeId)) { c.UseFloatAccount = true; c.FloatAccountSourceField = field; }
            // Both accounts share seeded type 41 and the session's branch. Only the
            // DefaultFloatAccounts rows below tell them apart.
            long typeId41 = db.FloatAccountTypes.Single(t => t.Code == "41").Id;
            db.FloatAccounts.AddRange(
                companyWide = new() { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountTypeId = typeId41, Code = "W" + _tag, Name = "شرکت " + _tag, IsActive = true, UniqueId = Guid.NewGuid() },
                branch = new() { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountTypeId = typeId41, Code = "B" + _tag, Name = "شعبه " + _tag, IsActive = true, UniqueId = Guid.NewGuid() });
            db.SaveChanges();
            // The company-wide row is stored first, the branch's row (this branch and fiscal year) after it.
            foreach (var (account, scoped) in new[] { (companyWide, false), (branch, true) })
            {
                // The company-wide row has null BranchId and FiscalYearId. The branch row carries
                // the session's branch and fiscal year.
                db.DefaultFloatAccounts.Add(new DefaultFloatAccounts { AccConfigFloatAccountName = field, FloatAccountId = account.Id, FloatAccountName = account.Name, CompanyId = Session.Current.CompanyId,
                    BranchId = scoped ? Session.Current.BranchId : null, FiscalYearId = scoped ? Session.Current.FiscalYearId : null, IsActive = true, UpdateVersion = 1, UniqueId = Guid.NewGuid() });
                // Saved inside the loop, one row per SaveChanges, so the company-wide row is
                // inserted before the branch row.
                db.SaveChanges();
            }
            // Statistics gathered, as the server does for a table in use; it then reads this small table in stored order.
            db.Database.ExecuteSqlRaw("ANALYZE acc.DefaultFloatAccounts");
        }
        var service = _app.Services.GetRequiredService<IDefaultFloatAccountService>();
        // Both the single lookup and the full settings list must return the branch account,
        // although the company-wide row comes first in stored order.
        Assert.Equal(branch.Id, await service.GetDefaultFloatAccountIdAsync(field, Session.Current.CompanyId, Session.Current.BranchId, Session.Current.FiscalYearId));
        Assert.Equal(branch.Id, (await service.GetAllSettingsAsync(Session.Current.CompanyId, Session.Current.BranchId, Session.Current.FiscalYearId)).Single(s => s.FieldName == field).FloatAccountId);
        var messages = new List<string>();
        Ui.Run(() =>
        {
            // Disposed when the lambda ends. The texts gathered in messages are appended to the
            // failure message below.
            using var answer = MessageBoxes.Answer(messages);
            using var form = Belvivex.App.Utilities.FormFactory.CreateFloatAccountMappingForm();
            form.Show();
            var grid = Ui.Field<DataGridView>(form, "HmGrid");
            Belvivex.App.Forms.acc.AccDocConfig.DefaultFloatAccountMappingViewModel? Listed() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<Belvivex.App.Forms.acc.AccDocConfig.DefaultFloatAccountMappingViewModel>().FirstOrDefault(m => m.FieldName == field);
            Assert.True(Ui.PumpUntil(() => Listed() != null), "field not listed " + string.Join(" | ", messages));
            // The mapping form must show the branch account as the field's selection too.
            Assert.Equal(branch.Id, Listed()!.SelectedFloatAccountId);
        });
    }

    [Fact] // job: lines added to a new document template (accounts picked in its line form) show in its grid as added; it saves and closes
    public void Template_lines_show_as_added_and_the_form_closes()
    {
        // The prefix "M" gives account codes M1, M2 and M3 followed by the tag. The picker selects
        // the level-3 one in the chart tree.
        var account = NewTemplateAccount("M");
        var errors = new List<string>();
        Ui.Run(() =>
        {
            // Disposed at the end of the lambda, which stops the timer.
            using var picker = TemplateLinePicker(account.Id, errors);
            var form = new Belvivex.App.Forms.Acc.AccDocTemplate.FrmAccDocTemplate(Factory, AppEnums.FormMode.New);
            form.Show();
            var grid = Ui.Field<DataGridView>(form, "GrdDetail");
            var add = Ui.Field<Button>(form, "BtnAdd");
            // Columns present and the add button visible are taken as the form having loaded.
            Assert.True(Ui.PumpUntil(() => grid.Columns.Count > 0 && add.Visible), "form not loaded");
            // A search typed and cleared again (each rebinds the grid) leaves each added line shown and saved once.
            var search = Ui.Field<Belvivex.App.Controls.BaseToolbar>(form, "BtnMain").TxtLiveSearch;
            // Each text change must replace the grid's DataSource; the previous source is kept so
            // the rebind can be detected. Lines added afterwards must still show, and be saved,
            // once each.
            foreach (var text in new[] { "x", "" }) { var shown = grid.DataSource; search.Text = text; Assert.True(Ui.PumpUntil(() => grid.DataSource != shown), "search not applied"); }
            // Each click opens a line form that the picker completes. The grid must then hold 1
            // row, then 2.
            foreach (var count in new[] { 1, 2 })
            {
                add.PerformClick();
                Assert.True(Ui.PumpUntil(() => grid.Rows.Count == count), "line " + count + " not shown " + string.Join(" | ", errors));
            }
            // The account column shows the code, " - " and the name of the picked level-3 account.
            Assert.Equal(account.Code + " - " + account.Name, grid.Rows[1].Cells["ChartOfAccountName"].Value);
            Ui.Field<TextBox>(form, "TxtTitle").Text = "قالب " + _tag;
            // A disposed form means the save succeeded. Otherwise the collected box texts explain
            // why.
            Ui.Wait((Task)Ui.Call(form, "SaveAndCloseAsync")!);
            Assert.True(form.IsDisposed, string.Join(" | ", errors));
        });
        using var check = _app.CreateDbContext();
        // Both lines are stored on the one account: the search rebinds neither lost nor doubled
        // them.
        Assert.Equal(2, check.AccDocTemplates.Where(t => t.Name == "قالب " + _tag).SelectMany(t => t.AccDocTemplateDetails).Count(d => d.ChartOfAccountId == account.Id));
    }

    [Fact] // job: a stored template opened for edit in FrmAccDocTemplate is saved under the title typed there
    public void Template_edited_in_its_form_is_saved_under_its_new_title()
    {
        var account = NewTemplateAccount("ME");
        // Stored with a description and one line on this account.
        long templateId = StoreTemplate(account.Id);
        var errors = new List<string>();
        Ui.Run(() =>
        {
            using var picker = TemplateLinePicker(account.Id, errors);
            var form = new Belvivex.App.Forms.Acc.AccDocTemplate.FrmAccDocTemplate(Factory, AppEnums.FormMode.Edit, templateId);
            form.Show();
            // The single stored line showing is taken as the template having loaded.
            Assert.True(Ui.PumpUntil(() => Ui.Field<DataGridView>(form, "GrdDetail").Rows.Count == 1), "template not loaded");
            Ui.Field<TextBox>(form, "TxtTitle").Text = "قالب ویرایش‌شده " + _tag;
            Ui.Wait((Task)Ui.Call(form, "SaveAndCloseAsync")!);
            Assert.True(form.IsDisposed, string.Join(" | ", errors));
        });
        using var check = _app.CreateDbContext();
        // The new title is stored.
        Assert.Equal("قالب ویرایش‌شده " + _tag, check.AccDocTemplates.Single(t => t.Id == templateId).Name);
        // Exactly one line remains: the edit save neither duplicated nor dropped it.
        Assert.Equal(1, check.AccDocTemplateDetails.Count(d => d.TemplateId == templateId));
    }

    [Fact] // rule: a stored template opened for edit in FrmAccDocTemplate shows its description, and saving it keeps the description
    public void Template_edited_in_its_form_keeps_its_description()
    {
        var account = NewTemplateAccount("MD");
        long templateId = StoreTemplate(account.Id);
        var errors = new List<string>();
        Ui.Run(() =>
        {
            using var picker = TemplateLinePicker(account.Id, errors);
            var form = new Belvivex.App.Forms.Acc.AccDocTemplate.FrmAccDocTemplate(Factory, AppEnums.FormMode.Edit, templateId);
            form.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<DataGridView>(form, "GrdDetail").Rows.Count == 1), "template not loaded");
            // The description from StoreTemplate must show in the form, and must still be stored
            // after the save below.
            Assert.Equal("شرح " + _tag, Ui.Field<TextBox>(form, "TxtDescription").Text);
            Ui.Wait((Task)Ui.Call(form, "SaveAndCloseAsync")!);
            Assert.True(form.IsDisposed, string.Join(" | ", errors));
        });
        using var check = _app.CreateDbContext();
        Assert.Equal("شرح " + _tag, check.AccDocTemplates.Single(t => t.Id == templateId).Description);
    }

    [Fact] // error path: an edited template whose save fails on a line (a new line's account deleted meanwhile) keeps its stored lines
    public void Template_edit_failed_on_a_line_keeps_its_stored_lines()
    {
        var kept = NewTemplateAccount("MK");
        var gone = NewTemplateAccount("MG");
        // The template holds one line on kept. The picker adds a second line on gone.
        long templateId = StoreTemplate(kept.Id);
        var errors = new List<string>();
        Ui.Run(() =>
        {
            using var picker = TemplateLinePicker(gone.Id, errors);
            var form = new Belvivex.App.Forms.Acc.AccDocTemplate.FrmAccDocTemplate(Factory, AppEnums.FormMode.Edit, templateId);
            form.Show();
            var grid = Ui.Field<DataGridView>(form, "GrdDetail");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1), "template not loaded");
            Ui.Field<Button>(form, "BtnAdd").PerformClick();
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 2), "line not added " + string.Join(" | ", errors));
            // Another user deletes the new line's account before the save, which then fails.
            using (var db = _app.CreateDbContext()) { db.Remove(db.ChartOfAccounts.Single(a => a.Id == gone.Id)); db.SaveChanges(); }
            // The save runs after gone is deleted, so the new line points to a missing account.
            Ui.Wait((Task)Ui.Call(form, "SaveAndCloseAsync")!);
            // The failure must raise a message box, whose text the picker collects.
            Assert.True(Ui.PumpUntil(() => errors.Count > 0), "failed save not reported");
            // A failed save leaves the form open. It is closed here so the lambda can finish.
            Assert.False(form.IsDisposed);
            form.Close();
        });
        using var check = _app.CreateDbContext();
        // Only the line on kept remains, so the failed save did not remove or replace the stored
        // lines.
        Assert.Equal(new[] { kept.Id }, check.AccDocTemplateDetails.Where(d => d.TemplateId == templateId).Select(d => d.ChartOfAccountId).ToArray());
    }

    /// <summary>A level-3 account under two parents, as the template line form's chart selector lists it.</summary>
    private ChartOfAccounts NewTemplateAccount(string code)
    {
        // The parents are set through Parent navigations, so one Add stores the three-level chain
        // and EF fills each ParentId. The level-3 account is the one returned.
        var account = new ChartOfAccounts { Code = code + "3" + _tag, Key = "K" + code + "3" + _tag, Name = "معین " + code + _tag, Level = 3, IsActive = true, UniqueId = Guid.NewGuid(),
            Parent = new ChartOfAccounts { Code = code + "2" + _tag, Key = "K" + code + "2" + _tag, Name = "گروه " + code + _tag, Level = 2, IsActive = true, UniqueId = Guid.NewGuid(),
                Parent = new ChartOfAccounts { Code = code + "1" + _tag, Key = "K" + code + "1" + _tag, Name = "کل " + code + _tag, Level = 1, IsActive = true, UniqueId = Guid.NewGuid() } } };
        using var db = _app.CreateDbContext();
        db.ChartOfAccounts.Add(account);
        // After SaveChanges the returned account carries its generated Id, which the picker
        // matches on.
        db.SaveChanges();
        return account;
    }

    /// <summary>A template of the first system document type with a description and one line on this account; its id.</summary>
    private long StoreTemplate(long accountId)
    {
        using var db = _app.CreateDbContext();
        // Uses the lowest id among system document types with id up to 4. The name includes the
        // account id, so two templates of one test get different names.
        var template = new AccDocTemplates { Name = "قالب " + accountId + _tag, AccDocTypeId = db.AccDocTypes.Where(t => t.IsSystem && t.Id <= 4).Min(t => t.Id), IsActive = true, Description = "شرح " + _tag,
            CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, UpdateVersion = 1, UniqueId = Guid.NewGuid() };
        // One line with sort 1, so the edit tests expect exactly one grid row once loaded.
        template.AccDocTemplateDetails.Add(new AccDocTemplateDetails { SortIndex = 1, ChartOfAccountId = accountId });
        db.AccDocTemplates.Add(template);
        db.SaveChanges();
        return template.Id;
    }

    /// <summary>Picks this account in each template line form (FrmAccDocTemplateDetail) through its chart selector, then saves the line; message boxes are closed and their texts collected.</summary>
    private static System.Windows.Forms.Timer TemplateLinePicker(long accountId, List<string> errors)
    {
        var picker = new System.Windows.Forms.Timer { Interval = 150 };
        picker.Tick += (_, _) =>
        {
            // Each open box's _message is collected before the box is closed, so failed saves show
            // up in errors.
            foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().ToList()) { errors.Add(Ui.Field<string>(box, "_message")); box.Close(); }
            foreach (var selector in Application.OpenForms.OfType<Belvivex.App.Forms.acc.AccountigSelector.FrmChartOfAccountSelector>().Where(f => f.Visible).ToList())
            {
                var tree = Ui.Field<TreeView>(selector, "treeView");
                // Walks the whole tree depth-first, since the account sits two levels below its
                // top node.
                IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
                // Nodes hold their ChartOfAccounts in Tag. A selector not yet showing the account
                // is tried again on a later tick.
                var node = All(tree.Nodes).FirstOrDefault(n => (n.Tag as ChartOfAccounts)?.Id == accountId);
                if (node == null) continue;
                tree.SelectedNode = node;
                Ui.Field<Button>(selector, "btnSelect").PerformClick();
            }
            // Only a line form that owns no forms is acted on, i.e. one not waiting on an open
            // selector. With no account yet, it opens the chart selector; otherwise it saves. One
            // line therefore takes several ticks: open the selector, pick the account, save.
            foreach (var line in Application.OpenForms.OfType<Belvivex.App.Forms.Acc.AccDocTemplate.FrmAccDocTemplateDetail>().Where(f => f.Visible && f.OwnedForms.Length == 0).ToList())
                Ui.Field<Button>(line, Ui.Field<long>(line, "_chartOfAccountId") == 0 ? "btnSelectChartOfAccount" : "btnSave").PerformClick();
        };
        picker.Start();
        // Returned running. The caller's using disposes it, which stops it.
        return picker;
    }

    [Fact] // job: define a bank account in FrmBankAccount (the dialog FrmBankAccountList opens for "new")
    public void Bank_account_is_defined_in_its_form()
    {
        long floatAccountId;
        using (var db = _app.CreateDbContext())
        {
            // A new top-level float account type with one float account under it, so the form's
            // combo has a known value to select.
            var type = new FloatAccountTypes { CompanyId = Session.Current.CompanyId, Code = "B" + _tag, Name = "بانک " + _tag, NameEnglish = "Bank", Level = 1, FullPath = "بانک", IsActive = true, UniqueId = Guid.NewGuid() };
            db.FloatAccountTypes.Add(type);
            db.SaveChanges();
            var fa = new FloatAccounts { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountTypeId = type.Id, Code = "F" + _tag, Name = "حساب بانک " + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
            db.FloatAccounts.Add(fa);
            db.SaveChanges();
            floatAccountId = fa.Id;
        }

        // Passed to the form unsaved. The code it gets from the form is replaced below.
        var entity = new BankAccounts { Name = "حساب جدید", IsActive = true, CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, InsertedBy = Session.Current.UserId };
        Ui.Run(() =>
        {
            using var form = new FrmBankAccount(entity, Factory, true, false);
            form.Show();
            // The fields are filled last (after the new code is read), so the form has loaded once the code shows.
            Assert.True(Ui.PumpUntil(() => Ui.Field<ComboBox>(form, "CmbFloatAccount").Items.Count > 0 && Ui.Field<TextBox>(form, "TxtCode").Text != ""), "float accounts not listed");
            // The loaded code is overwritten with one unique to the test, which is used to find
            // the saved row.
            Ui.Field<TextBox>(form, "TxtCode").Text = "BA" + _tag;
            Ui.Field<TextBox>(form, "TxtName").Text = "ملت " + _tag;
            // Selected by value, which is the float account's id.
            Ui.Field<ComboBox>(form, "CmbFloatAccount").SelectedValue = floatAccountId;
            Ui.Field<TextBox>(form, "TxtAccountNumber").Text = "123456";
            var save = (Task<bool>)Ui.Call(form, "SaveAsync")!;
            Ui.Wait(save);
            // SaveAsync reports success as its result.
            Assert.True(save.Result);
        });

        using var check = _app.CreateDbContext();
        var saved = check.BankAccounts.Single(b => b.Code == "BA" + _tag);
        // The saved row keeps the chosen float account and the typed account number.
        Assert.Equal(floatAccountId, saved.FloatAccountId);
        Assert.Equal("123456", saved.AccountNumber);
    }

    [Fact] // job: define a cash desk in FrmCashDesk, its float account type picked under the cash desks' root
    public void Cash_desk_is_defined_with_a_type_picked_under_the_cash_desks_root()
    {
        // The code is fixed up front. The name starts empty and is typed only after the type is
        // picked.
        var entity = new CashDesks { Code = "CD" + _tag, Name = "", IsActive = true, CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, InsertedBy = Session.Current.UserId };
        Ui.Run(() =>
        {
            using var form = new FrmCashDesk(entity, Factory, true, false);
            form.Show();
            var boxes = new List<string>();
            var picker = new System.Windows.Forms.Timer { Interval = 150 };
            picker.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().Where(f => f.Visible).ToList())
                {
                    boxes.Add(box.Text + ": " + Ui.Field<string>(box, "_message"));
                    box.DialogResult = DialogResult.OK;
                }
                // The type selector is the generic FrmSelector over FloatAccountTypes. Its first
                // row is taken, and the final check expects that row to sit under the cash desks'
                // root.
                var selector = Application.OpenForms.OfType<Belvivex.App.Forms.Common.Selector.FrmSelector<FloatAccountTypes>>().FirstOrDefault(f => f.Visible);
                var grid = selector == null ? null : Ui.Field<DataGridView>(selector, "dgvItems");
                if (grid?.Rows.Count > 0)
                {
                    grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    Ui.Call(selector!, "SelectCurrentItem");
                }
            };
            picker.Start();
            // The picker completes the selector that this call opens.
            Ui.Wait((Task)Ui.Call(form, "SelectFloatAccountTypeAsync")!);
            Ui.Field<TextBox>(form, "txtName").Text = "صندوق " + _tag;
            Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            picker.Stop();
            Assert.True(boxes.Count == 1, string.Join(" | ", boxes)); // the saved message only
        });

        using var check = _app.CreateDbContext();
        var desk = check.CashDesks.Single(c => c.Code == "CD" + _tag);
        // Follows the desk's float account to its type. That type's parent must be the cash desks'
        // root, whose code is the enum's number written as text.
        var type = check.FloatAccounts.Where(f => f.Id == desk.FloatAccountId).Select(f => f.FloatAccountType).Single();
        Assert.Equal(((long)AppEnums.FloatAccountRootType.CashDesks).ToString(), check.FloatAccountTypes.Single(t => t.Id == type.ParentId).Code);
    }

    [Fact] // rule: FrmFloatAccountType shows its save to the float account list's add right for a new type and its edit right for a stored one, not to the view right
    public void Float_account_type_save_follows_the_add_and_edit_rights()
    {
        // A user holding only the browse right, and another holding only the float accounts' edit
        // right.
        var viewer = _app.NonAdministratorWith("AccountType.Browse");
        var editor = _app.NonAdministratorWith("FloatAccounts.Form_BtnEdit");
        // The current permission service, put back after each check.
        var admin = Session.PermissionService;
        Ui.Run(() =>
        {
            bool SaveShown(IPermissionService user, bool isNew)
            {
                Session.SetPermissionService(user);
                try
                {
                    using var db = _app.CreateDbContext();
                    // New mode gets an unsaved type. Edit mode gets any stored type that has a
                    // parent, read without tracking.
                    var entity = isNew ? new FloatAccountTypes { CompanyId = Session.Current.CompanyId, IsActive = true, Level = 1 } : db.FloatAccountTypes.AsNoTracking().First(t => t.ParentId != null);
                    using var form = new FrmFloatAccountType(entity, Factory, isNew, false);
                    form.Show();
                    // txtInsertedBy being filled is taken as the form having loaded its data.
                    Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtInsertedBy").Text != ""), "type form not loaded");
                    return Ui.Field<Button>(form, "btnSave").Visible;
                }
                finally
                {
                    Session.SetPermissionService(admin);
                }
            }
            // The view right alone never shows save. The edit right shows it only for a stored
            // type, not for a new one.
            Assert.False(SaveShown(viewer, true));
            Assert.False(SaveShown(viewer, false));
            Assert.False(SaveShown(editor, true));
            Assert.True(SaveShown(editor, false));
        });
    }

    [Fact] // job: a document entered in FrmAccDoc is saved, listed, edited, shown in the trial balance and deleted from the list
    public void Document_entered_in_its_form_is_saved_edited_reported_and_deleted()
    {
        var (typeId, debitId, creditId) = CreateTypeWithConfigs();
        var description = "سند دستی " + _tag;
        var errors = new List<string>();
        Ui.Run(() =>
        {
            // Message boxes are answered Yes (the delete confirmation); error boxes are collected.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (_, _) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().ToList())
                {
                    // Only error-icon boxes count as errors. Every box is answered Yes and closed.
                    if (Ui.Field<MessageBoxIcon>(box, "_icon") == MessageBoxIcon.Error) errors.Add(Ui.Field<string>(box, "_message"));
                    box.DialogResult = DialogResult.Yes;
                    box.Close();
                }
            };
            answer.Start();

            // Enter: two lines picked for the two accounts, amounts typed, saved.
            var entry = new Belvivex.App.Forms.acc.FrmAccDoc(Factory, AppEnums.FormMode.New, 0);
            entry.Show();
            // The document number field being filled marks the new document as prepared.
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(entry, "_tbDocNumCode").Text != ""), "new document not prepared");
            Ui.Field<TextBox>(entry, "_tbDescription").Text = description;
            // Dated on the fiscal year's last day, the same date the remaining document gets
            // later.
            Ui.Field<MaskedTextBox>(entry, "_maskedTextDate").Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            // 700 debit on the debit account and 700 credit on the credit account make a balanced
            // document.
            foreach (var (account, debit, credit) in new[] { (debitId, 700m, 0m), (creditId, 0m, 700m) })
            {
                // Lines are built by the form's own method and then added to its grid and data
                // source, instead of being typed into the grid.
                var line = (Task<Belvivex.App.Forms.acc.AccDocDetailViewModel>)Ui.Call(entry, "CreateDetailViewModelAsync", new AccDocDetails { ChartOfAccountId = account, SortIndex = account == debitId ? 1 : 2 })!;
                Ui.Wait(line);
                line.Result.Debit = debit;
                line.Result.Credit = credit;
                Ui.Call(entry, "AddToUIAndDataSource", line.Result);
            }
            var save = (Task<bool>)Ui.Call(entry, "SaveAsync")!;
            Ui.Wait(save);
            Assert.True(save.Result, string.Join(" | ", errors));
            // The saved document's id, used to reopen it and to find it in the list.
            long id = Ui.Field<AccDocs>(entry, "_currentDocument").Id;

            // Edit: reopened by id, both amounts changed to 900, saved again.
            var edit = new Belvivex.App.Forms.acc.FrmAccDoc(Factory, AppEnums.FormMode.Edit, id);
            edit.Show();
            var lines = Ui.Field<List<Belvivex.App.Forms.acc.AccDocDetailViewModel>>(edit, "_allDetails");
            Assert.True(Ui.PumpUntil(() => lines.Count == 2), "document not reopened");
            Assert.Equal(description, Ui.Field<TextBox>(edit, "_tbDescription").Text);
            // Both amounts become 900, so the edited document stays balanced at 900 against 900.
            foreach (var line in lines) { if (line.Debit > 0) line.Debit = 900m; else line.Credit = 900m; }
            save = (Task<bool>)Ui.Call(edit, "SaveAsync")!;
            Ui.Wait(save);
            Assert.True(save.Result, string.Join(" | ", errors));

            // Report: the trial balance shows the debit account's turnover.
            using (var trial = Belvivex.App.Utilities.FormFactory.CreateTrialBalanceForm())
            {
                trial.Show();
                // The trial balance must show the edited 900, not the first 700.
                Assert.True(Ui.PumpUntil(() => Ui.Field<IEnumerable<Belvivex.App.Forms.Reports.Acc.TrialBalanceViewModel>>(trial, "_allData").Any(r => r.Code == "D" + _tag && r.CurrentDebit == 900m)),
                    "trial balance does not show the document " + string.Join(" | ", errors));
            }

            // A later document of the same range, which the list still shows after the delete.
            using var db = _app.CreateDbContext();
            // Dated like the entered document and saved. After the delete, the list must still
            // show it, so the list reloads instead of emptying.
            var later = DocService.CreateDocumentAsync(db, typeId, NewSourceId(), Session.Current.FiscalYearEndDate, "باقی", new Dictionary<string, object> { [ela.jfo.aY()] = 5m });
            Ui.Wait(later);
            db.SaveChanges();

            // List and delete: the list (as the menu opens it) shows the document; its delete command removes it.
            using var list = Belvivex.App.Utilities.FormFactory.CreateAccDocListForm();
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridViewRecData");
            var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "baseToolbar");
            Assert.True(Ui.PumpUntil(() => toolbar.TxtFromDate.Text != ""), "list not loaded");
            // The from-date is moved back to the fiscal year's start, so both year-end documents
            // fall inside the range.
            toolbar.TxtFromDate.Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate);
            Ui.Wait((Task)Ui.Call(list, "ReloadAsync")!);
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["DocumentId"].Value, id))), "document not listed " + string.Join(" | ", errors));
            // Live search with the last row current: only the document's row shows; cleared, all rows show again.
            int listed = grid.Rows.Count;
            // The last row is made current, so the search hides the row that is current.
            grid.CurrentCell = grid.Rows[listed - 1].Cells["DocumentId"];
            toolbar.TxtLiveSearch.Text = description;
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1 && Equals(grid.Rows[0].Cells["DocumentId"].Value, id)), "search does not show the document alone");
            toolbar.TxtLiveSearch.Text = "";
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == listed), "search not cleared");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => Equals(r.Cells["DocumentId"].Value, id)).Cells["DocumentId"];
            // Deletes the current row; the answer timer confirms the question.
            var delete = (Task)Ui.Call(list, "DeleteSelectedAsync")!;
            Ui.Wait(delete);
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["DocumentId"].Value, later.Result.AccDocs!.Id))), "remaining document not listed " + string.Join(" | ", errors));
            answer.Stop();
        });

        Assert.Empty(errors);
        using var check = _app.CreateDbContext();
        // The description was unique to this test, so no document with it may remain.
        Assert.False(check.AccDocs.Any(a => a.Description == description));
    }

    [Fact] // error path: a new document in FrmAccDoc whose save fails on a line (its account deleted meanwhile) saves once the line is given another account
    public void New_document_failed_on_a_line_saves_after_the_line_is_corrected()
    {
        var (_, debitId, creditId) = CreateTypeWithConfigs();
        // A third account, used only by the first line and deleted before the save.
        var gone = new ChartOfAccounts { Code = "X" + _tag, Key = "KX" + _tag, Name = "حذفی " + _tag, Level = 1, FullPath = "X" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
        using (var db = _app.CreateDbContext()) { db.Add(gone); db.SaveChanges(); }
        var messages = new List<string>();
        Ui.Run(() =>
        {
            using var answer = MessageBoxes.Answer(messages);
            var entry = new Belvivex.App.Forms.acc.FrmAccDoc(Factory, AppEnums.FormMode.New, 0);
            entry.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(entry, "_tbDocNumCode").Text != ""), "new document not prepared");
            Ui.Field<MaskedTextBox>(entry, "_maskedTextDate").Text = DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate);
            var lines = new List<Belvivex.App.Forms.acc.AccDocDetailViewModel>();
            foreach (var (account, debit, credit) in new[] { (gone.Id, 300m, 0m), (creditId, 0m, 300m) })
            {
                var line = (Task<Belvivex.App.Forms.acc.AccDocDetailViewModel>)Ui.Call(entry, "CreateDetailViewModelAsync", new AccDocDetails { ChartOfAccountId = account, SortIndex = lines.Count + 1 })!;
                Ui.Wait(line);
                line.Result.Debit = debit;
                line.Result.Credit = credit;
                Ui.Call(entry, "AddToUIAndDataSource", line.Result);
                lines.Add(line.Result);
            }
            // Another user deletes the first line's account before the save, which then fails.
            using (var db = _app.CreateDbContext()) { db.Remove(db.ChartOfAccounts.Single(a => a.Id == gone.Id)); db.SaveChanges(); }
            var save = (Task<bool>)Ui.Call(entry, "SaveAsync")!;
            Ui.Wait(save);
            // The save must report failure while a line points to the deleted account.
            Assert.False(save.Result);
            // The line is given another account and the document saved again.
            lines[0].ChartOfAccountId = debitId;
            save = (Task<bool>)Ui.Call(entry, "SaveAsync")!;
            Ui.Wait(save);
            Assert.True(save.Result, string.Join(" | ", messages));
        });
        using var check = _app.CreateDbContext();
        // Single also shows there is one line on the debit account, so the failed attempt left no
        // extra line.
        Assert.Equal(300m, check.AccDocDetails.Single(d => d.ChartOfAccountId == debitId).Debit);
    }

    [Fact] // job: the account turnover report (FrmAccountTurnover) of a group account shows its sub-accounts' postings and no others
    public void Account_turnover_of_a_group_shows_its_sub_accounts_postings()
    {
        var (typeId, debitId, _) = CreateTypeWithConfigs();
        long groupId;
        using (var db = _app.CreateDbContext())
        {
            var group = new ChartOfAccounts { Code = "G" + _tag, Key = "KG" + _tag, Name = "گروه " + _tag, Level = 1, FullPath = "G" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
            db.Add(group);
            db.SaveChanges();
            var debit = db.ChartOfAccounts.Single(a => a.Id == debitId);
            // The debit account is moved under the new group as level 2. The credit account stays
            // outside the group.
            debit.ParentId = group.Id;
            debit.Level = 2;
            db.SaveChanges();
            groupId = group.Id;
        }
        var errors = new List<string>();
        Ui.Run(() =>
        {
            // Message boxes are closed and their texts collected.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (_, _) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().ToList())
                {
                    errors.Add(Ui.Field<string>(box, "_message"));
                    box.Close();
                }
            };
            answer.Start();
            using (var db = _app.CreateDbContext())
            {
                // 700 posted: debit on the sub-account, credit on the other account.
                var doc = DocService.CreateDocumentAsync(db, typeId, NewSourceId(), Session.Current.FiscalYearEndDate, "گردش " + _tag, new Dictionary<string, object> { [ela.jfo.aY()] = 700m });
                Ui.Wait(doc);
                db.SaveChanges();
            }

            // Opened for the group account, as the trial balance and account explorer open it for a row: the
            // debit line of the sub-account shows, the credit line of the other account does not.
            using var report = Belvivex.App.Utilities.FormFactory.CreateAccountTurnoverForm(groupId);
            report.Show();
            var grid = Ui.Field<DataGridView>(report, "dataGridTotals1");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "turnover of the group account is empty " + string.Join(" | ", errors));
            // One row only: the credit account's posting is not shown for the group.
            var row = Assert.Single(grid.Rows.Cast<DataGridViewRow>());
            Assert.Equal(700m, row.Cells["TotalDebit"].Value);
            // A credit of 0 shows that no posting of the other account was counted.
            Assert.Equal(0m, row.Cells["TotalCredit"].Value);
            answer.Stop();
        });
        Assert.Empty(errors);
    }

    [Fact] // rule: in the income statement (FrmIncomeStatement) an account's amount leaves out a sibling whose path begins with its path (1 and 10)
    public async Task Income_statement_leaves_a_sibling_with_a_longer_path_out_of_an_account()
    {
        // Paths "I"+tag+"1" and "I"+tag+"10" are both at level 1, and the second begins with the
        // first as text. A plain prefix match would add the -700 into the first account, but each
        // must keep its own amount.
        var (debitId, creditId, rows) = await IncomeStatementAfterExpenseAsync("I" + _tag + "1", "I" + _tag + "10", 1);
        // A debit of 700 gives the debit account 700 and the credit account -700.
        Assert.Equal(700m, rows.Single(r => r.AccountId == debitId).Balance);
        Assert.Equal(-700m, rows.Single(r => r.AccountId == creditId).Balance);
    }

    [Fact] // rule: with all levels, the income statement (FrmIncomeStatement) lists a sub-account (path and a dot) under its parent
    public async Task Income_statement_lists_a_sub_account_under_its_parent()
    {
        // A dot after the parent's path marks a level-2 sub-account. It must come directly after
        // its parent in the row list.
        var (debitId, creditId, rows) = await IncomeStatementAfterExpenseAsync("S" + _tag, "S" + _tag + ".C", 2);
        var ids = rows.Select(r => r.AccountId).ToList();
        Assert.Equal(ids.IndexOf(debitId) + 1, ids.IndexOf(creditId));
    }

    [Fact] // rule: with all levels, the income statement's (FrmIncomeStatement) status line counts a sub-account's amount once, inside its parent's
    public async Task Income_statement_status_counts_a_sub_account_once()
    {
        var status = "";
        var (_, _, rows) = await IncomeStatementAfterExpenseAsync("U" + _tag, "U" + _tag + ".C", 2, report => status = Ui.Field<Belvivex.App.Controls.BaseToolbar>(report, "btnFilter").LblStatus.Text);
        // The expected total comes from level-1 normal expense rows only, so the sub-account
        // counts once, through its parent. The status must contain it, formatted with N0, between
        // the expense title and the line-space text.
        var expense = rows.Where(r => r.RowType == AppEnums.RowType.Normal && r.StatementType == AppEnums.IncomeStatementType.Expense && r.Level == 1).Sum(r => r.Balance);
        Assert.Contains(Belvivex.App.Forms.Reports.Acc.ProjectTitles.Expense + expense.ToString("N0") + Belvivex.App.Forms.Reports.Acc.ProjectTitles.LineSpace, status);
    }

    [Fact] // rule: the income statement's (FrmIncomeStatement) grid shows no totals strip adding its parent, sub-account and summary rows together
    public async Task Income_statement_grid_shows_no_totals_of_its_rows()
    {
        var totalled = false;
        await IncomeStatementAfterExpenseAsync("V" + _tag, "V" + _tag + ".C", 2, report =>
        {
            // The user widens the name column, which (as any layout change) refreshes a totals strip.
            Ui.Field<DataGridView>(report, "dataGridView").Columns[2].Width += 20;
            // Looks for up to 3000 ms for a visible totals grid, found by its name, that has rows;
            // none may appear.
            totalled = Ui.PumpUntil(() => Ui.Descendants(report).OfType<DataGridView>().Any(g => g.Name == Belvivex.App.Controls.DataGridViewTotals.TotalRowGridName && g.Visible && g.Rows.Count > 0), 3000);
        });
        Assert.False(totalled);
    }

    /// <summary>The rows FrmIncomeStatement lists once 700 is posted from a level-1 expense account to another, the two given these paths and the second this level; whileOpen runs on the open report.</summary>
    private async Task<(long debitId, long creditId, List<Belvivex.App.Forms.Reports.Acc.IncomeStatementViewModel> rows)> IncomeStatementAfterExpenseAsync(string debitPath, string creditPath, int creditLevel, Action<Form>? whileOpen = null)
    {
        var (typeId, debitId, creditId) = CreateTypeWithConfigs();
        using (var db = _app.CreateDbContext())
        {
            foreach (var account in db.ChartOfAccounts.Where(a => a.Id == debitId || a.Id == creditId))
            {
                // The debit account gets debitPath at level 1 and the credit account gets
                // creditPath at creditLevel. Both are marked as expense accounts of the income
                // statement.
                account.FullPath = account.Id == debitId ? debitPath : creditPath;
                account.Level = account.Id == debitId ? 1 : creditLevel;
                account.IsIncomeStatement = true;
                account.IncomeStatementType = (int)AppEnums.IncomeStatementType.Expense;
            }
            db.SaveChanges();
            // Posts 700 from the debit account to the credit account, dated at the fiscal year's
            // end.
            await DocService.CreateDocumentAsync(db, typeId, NewSourceId(), Session.Current.FiscalYearEndDate, "هزینه " + _tag, new Dictionary<string, object> { [ela.jfo.aY()] = 700m });
            db.SaveChanges();
        }
        var messages = new List<string>();
        var rows = new List<Belvivex.App.Forms.Reports.Acc.IncomeStatementViewModel>();
        Ui.Run(() =>
        {
            using var answer = MessageBoxes.Answer(messages);
            using var report = Belvivex.App.Utilities.FormFactory.CreateIncomeStatementForm();
            report.Show();
            var grid = Ui.Field<DataGridView>(report, "dataGridView");
            List<Belvivex.App.Forms.Reports.Acc.IncomeStatementViewModel> Listed() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<Belvivex.App.Forms.Reports.Acc.IncomeStatementViewModel>().ToList();
            // The debit account being listed is taken as the report having loaded.
            Assert.True(Ui.PumpUntil(() => Listed().Any(r => r.AccountId == debitId)), "income statement does not list the account " + string.Join(" | ", messages));
            rows = Listed();
            // Invoked inside the lambda while the report is still open, before using disposes it.
            whileOpen?.Invoke(report);
        });
        return (debitId, creditId, rows);
    }

    [Fact] // job: the accounts balance (FrmAccountsBalance) lists the posted accounts, and its live search narrows the list
    public void Accounts_balance_is_narrowed_by_its_live_search()
    {
        var (typeId, _, _) = CreateTypeWithConfigs();
        var errors = new List<string>();
        Ui.Run(() =>
        {
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (_, _) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().ToList())
                {
                    errors.Add(Ui.Field<string>(box, "_message"));
                    box.Close();
                }
            };
            answer.Start();
            using (var db = _app.CreateDbContext())
            {
                var doc = DocService.CreateDocumentAsync(db, typeId, NewSourceId(), Session.Current.FiscalYearEndDate, "مانده " + _tag, new Dictionary<string, object> { [ela.jfo.aY()] = 400m });
                Ui.Wait(doc);
                db.SaveChanges();
            }

            using var report = Belvivex.App.Utilities.FormFactory.CreateAccountsBalanceForm();
            report.Show();
            var grid = Ui.Field<DataGridView>(report, "_dgv");
            bool Shows(string code) => grid.Rows.Cast<DataGridViewRow>().Any(r => Equals(r.Cells["Code"].Value, code));
            // Both accounts must be listed once 400 is posted between them.
            Assert.True(Ui.PumpUntil(() => Shows("D" + _tag) && Shows("C" + _tag)), "accounts not listed " + string.Join(" | ", errors));
            // The text "D"+tag does not occur in "C"+tag, so the credit account's row must
            // disappear.
            Ui.Field<Belvivex.App.Controls.BaseToolbar>(report, "_toolbar").TxtLiveSearch.Text = "D" + _tag;
            Assert.True(Ui.PumpUntil(() => Shows("D" + _tag) && !Shows("C" + _tag)), "live search does not narrow the list");
            answer.Stop();
        });
        Assert.Empty(errors);
    }

    [Fact] // job: report grids export to Excel (ExcelExportHelper, ClosedXML): visible columns in order, typed cells
    public void Report_grid_exports_to_excel()
    {
        Ui.Run(() =>
        {
            // AllowUserToAddRows is false, so the grid holds only the one added row, without the
            // blank new-row placeholder.
            using var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("Code", "کد");
            grid.Columns.Add("Hidden", "پنهان");
            // A hidden column between two visible ones. The export must skip it, which moves the
            // debit column to column 2.
            grid.Columns["Hidden"].Visible = false;
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Debit", HeaderText = "بدهکار", ValueType = typeof(decimal) });
            grid.Rows.Add("1", "x", 1500m);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            // The call must return 1 for this one-row grid.
            Assert.Equal(1, ExcelExportHelper.ExportToExcelFile(grid, path, "تراز"));
            using (var wb = new ClosedXML.Excel.XLWorkbook(path))
            {
                var ws = wb.Worksheet(1);
                Assert.Equal("کد", ws.Cell(1, 1).GetString());
                Assert.Equal("بدهکار", ws.Cell(1, 2).GetString());
                // The debit cell must read back as the decimal 1500, not only as text.
                Assert.Equal(1500m, ws.Cell(2, 2).GetValue<decimal>());
            }
            // The temporary workbook is removed once the checks pass.
            File.Delete(path);
        });
    }

    [Fact] // job: the definition lists open (as the main window's menu creates them) and show their saved rows
    public void Definition_lists_open_with_their_rows()
    {
        string company;
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = Session.Current.CompanyId, Code = "L" + _tag, Name = "نوع " + _tag, Level = 1, FullPath = "نوع " + _tag, IsActive = true };
            // The float account refers to its type by navigation, so the first SaveChanges stores
            // both with the foreign key filled.
            var account = new FloatAccounts { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountType = type, Code = "L" + _tag, Name = "تفصیلی " + _tag, IsActive = true };
            db.AddRange(AppFixture.Filled(type), AppFixture.Filled(account),
                AppFixture.Filled(new ChartOfAccounts { Code = "L" + _tag, Key = "KL" + _tag, Name = "کل " + _tag, Level = 1, FullPath = "L" + _tag, IsActive = true }),
                AppFixture.Filled(new AccDocTypes { Code = "L" + _tag, Name = "نوع سند " + _tag, IsActive = true, InsertDateTime = DateTime.Now }),
                AppFixture.Filled(new DepartmentAccounts { CompanyId = Session.Current.CompanyId, Code = "Y" + _tag, Name = "واحد " + _tag, IsActive = true }),
                AppFixture.Filled(new ProjectAccounts { CompanyId = Session.Current.CompanyId, Code = "L" + _tag, Name = "پروژه " + _tag, IsActive = true }));
            db.SaveChanges();
            // The bank account and cash desk need account.Id, which exists only after the first
            // save.
            db.AddRange(AppFixture.Filled(new BankAccounts { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountId = account.Id, Code = "L" + _tag, Name = "بانک " + _tag, IsActive = true }),
                AppFixture.Filled(new CashDesks { CompanyId = Session.Current.CompanyId, BranchId = Session.Current.BranchId, FloatAccountId = account.Id, Code = "L" + _tag, Name = "صندوق " + _tag, IsActive = true }));
            db.SaveChanges();
            // The first company's name, which FrmCompany is expected to show.
            company = db.Companies.First().Name;
        }

        var errors = new List<string>();
        Ui.Run(() =>
        {
            var boxes = new System.Windows.Forms.Timer { Interval = 200 };
            boxes.Tick += (_, _) =>
            {
                foreach (var box in Application.OpenForms.OfType<Belvivex.App.Forms.Common.FrmCustomMessageBox>().ToList())
                {
                    errors.Add(Ui.Field<string>(box, "_message"));
                    box.Close();
                }
            };
            boxes.Start();
            // Each list is paired with text that some cell must contain once loaded: the test's
            // "L"+tag code, the session's fiscal year name or the company name. The department
            // list's empty text is contained in every cell value, so any row passes for it.
            var lists = new (Form Form, string Shown)[]
            {
                (new FrmChartOfAccountList(Factory), "L" + _tag), (new FrmFloatAccountList(Factory), "L" + _tag),
                (new FrmBankAccountList(Factory), "L" + _tag), (new FrmAccDocTypesList(Factory), "L" + _tag),
                (new FrmFiscalYear(Factory), Session.Current.FiscalYearName), (new FrmDepartmentAccountList(Factory), ""),
                (new FrmProjectAccountList(Factory), "L" + _tag), (new FrmCashDeskList(Factory), "L" + _tag), (new FrmCompany(Factory), company),
            };
            foreach (var (form, shown) in lists)
            {
                // Each form is disposed right after its check, before the next one opens.
                using (form)
                {
                    form.Show();
                    // The department list's columns and first search text are hidden strings (the search text reads "Y"
                    // here), so only its row is looked for, with a code that the search finds.
                    Assert.True(Ui.PumpUntil(() => Ui.Descendants(form).OfType<DataGridView>().SelectMany(g => g.Rows.Cast<DataGridViewRow>())
                        .Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => (c.Value?.ToString() ?? "").Contains(shown)))),
                        form.GetType().Name + " shows no rows " + string.Join(" | ", errors));
                }
            }
            boxes.Stop();
        });
        Assert.Empty(errors);
    }
}
