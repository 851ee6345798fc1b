using System.ComponentModel;
using Belvivex.App.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Prd;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvivex.App.Tests;

/// <summary>
/// Products and persons (part prd-prs) on the fixture's scratch database, through the part's forms as
/// the program opens them (FormFactory, the list forms, the dialogs they open) and its services as Program
/// registers them (IUnitService, IPersonService). Message boxes are answered Yes/OK and the dialogs a
/// form opens are filled in by a UI-thread timer, as a user would.
/// </summary>
[Collection("App")]
public class PrdPrsTests
{
    private readonly AppFixture _app;
    private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    public PrdPrsTests(AppFixture app) => _app = app;

    private IDbContextFactory<DBContext> Factory => _app.Services.GetRequiredService<IDbContextFactory<DBContext>>();

    /// <summary>Saves seed rows with empty text in their unset text columns (see AppFixture.Filled).</summary>
    private static void Save(DBContext db)
    {
        foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
            foreach (var property in entry.Entity.GetType().GetProperties())
                if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(entry.Entity) == null)
                    property.SetValue(entry.Entity, string.Empty);
        db.SaveChanges();
    }

    [Fact] // job: a unit is defined in the unit dialog
    public void Unit_is_saved_from_the_unit_form()
    {
        Ui.Run(() =>
        {
            using var form = new FrmProductUnit(new Units { Code = "", Name = "", IsActive = true }, Factory, isNew: true);
            Ui.Field<TextBox>(form, "txtCode").Text = "U" + _tag;
            Ui.Field<TextBox>(form, "txtName").Text = "کارتن " + _tag;
            using (Dialogs.Answer())
                Ui.Call(form, "BtnSave_Click", null, EventArgs.Empty);
        });

        using var db = _app.CreateDbContext();
        var saved = db.Units.Single(u => u.Code == "U" + _tag);
        Assert.Equal("کارتن " + _tag, saved.Name);
        Assert.Equal(_app.AdminId, saved.InsertedBy);
    }

    [Fact] // job: a city is added under its county from the city list
    public void City_is_added_under_its_county_from_the_city_list()
    {
        long countyId;
        using (var db = _app.CreateDbContext())
        {
            var county = new Counties { Code = _tag, Name = "شمیرانات " + _tag, IsActive = true, Description = "", Province = new Provinces { Code = _tag, Name = "تهران " + _tag, IsActive = true, Description = "" } };
            db.Counties.Add(county);
            Save(db);
            countyId = county.Id;
        }

        (long Id, string Name) added = default;
        Ui.Run(() =>
        {
            using var list = new FrmCityList(Factory);
            using (Dialogs.Answer(f =>
            {
                // The dialog fills its boxes when it has loaded; the county name is the last one.
                if (f is not FrmCity city || !f.Visible || Ui.Field<TextBox>(city, "txtCountyName").Text.Length == 0) return false;
                Ui.Field<TextBox>(city, "txtName").Text = "تجریش " + _tag;
                Ui.Field<TextBox>(city, "txtCode").Text = _tag;
                Ui.Call(city, "BtnOk_Click", null, EventArgs.Empty);
                return true;
            }))
            {
                var task = list.AddNewAsync(countyId);
                Ui.Wait(task);
                added = task.Result;
            }
        });

        Assert.True(added.Id > 0);
        using var read = _app.CreateDbContext();
        var saved = read.Cities.Single(c => c.Id == added.Id);
        Assert.Equal(countyId, saved.CountyId);
        Assert.Equal("تجریش " + _tag, saved.Name);
    }

    /// <summary>A province with one county, and a float account type (what a new person needs).</summary>
    private (long ProvinceId, long CountyId, long TypeId) SeedPlaceAndType(string prefix)
    {
        using var db = _app.CreateDbContext();
        var county = new Counties { Code = prefix + _tag, Name = "کرج " + prefix + _tag, IsActive = true, Description = "", Province = new Provinces { Code = prefix + _tag, Name = "البرز " + prefix + _tag, IsActive = true, Description = "" } };
        var type = new FloatAccountTypes { CompanyId = 1, Code = prefix + _tag, Name = "مشتریان " + prefix + _tag, IsActive = true };
        db.AddRange(county, type);
        Save(db);
        return (county.ProvinceId, county.Id, type.Id);
    }

    /// <summary>Picks an item of a person form's combo list as a user does (the pick is committed).</summary>
    private static void Pick(ComboBox combo, long id)
    {
        combo.SelectedValue = id;
        Ui.Call(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
    }

    /// <summary>Opens the new-person form as the program does and fills name, mobile, account type and place.</summary>
    private FrmPerson NewPersonForm(string name, string mobile, (long ProvinceId, long CountyId, long TypeId) seed)
    {
        var form = FormFactory.CreatePersonForm(0, true);
        form.Show();
        // The code is set when the form has bound its new person; the references are bound last.
        Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0 && Ui.Field<DataGridView>(form, "dGVReference").DataSource is BindingList<PersonReferences>), "person form did not load");
        Ui.Field<TextBox>(form, "txtName").Text = name;
        Ui.Field<TextBox>(form, "txtMobileNumber").Text = mobile;
        Pick(Ui.Field<ComboBox>(form, "cmbFloatAccountType"), seed.TypeId);
        Pick(Ui.Field<ComboBox>(form, "cmbProvince"), seed.ProvinceId);
        var county = Ui.Field<ComboBox>(form, "cmbCounty");
        Assert.True(Ui.PumpUntil(() => county.Items.Count > 0), "counties not listed");
        Pick(county, seed.CountyId);
        return form;
    }

    [Fact] // job: a customer is defined with place, normalized numbers, a reference and its float account
    public void Person_is_created_with_place_normalized_numbers_reference_and_account()
    {
        var seed = SeedPlaceAndType("P");
        var name = "سارا کریمی " + _tag;
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer();
            using var form = NewPersonForm(name, "09121234567", seed);
            // The reference row as typed into the grid. Mono's DataGridView throws when a bound list
            // grows while the grid shows its new row, so that row is off while the reference goes in.
            var references = Ui.Field<DataGridView>(form, "dGVReference");
            references.AllowUserToAddRows = false;
            ((BindingList<PersonReferences>)references.DataSource).Add(new PersonReferences { Name = "معرف", PhoneNumber = "02122334455", StudyResult = "مثبت" });
            references.AllowUserToAddRows = true;
            Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            Assert.True(form.IsDisposed, "form not closed after save");
        });

        using var read = _app.CreateDbContext();
        var person = read.Persons.Include(p => p.PersonReferences).Include(p => p.FloatAccounts).Single(p => p.Name == name);
        Assert.Equal("+989121234567", person.MobileNumber);
        Assert.Equal(seed.CountyId, person.CountyId);
        Assert.Equal(seed.ProvinceId, person.ProvinceId);
        var reference = Assert.Single(person.PersonReferences);
        Assert.Equal("+982122334455", reference.PhoneNumber);
        Assert.Equal(1, reference.SortIndex);
        Assert.Equal(seed.TypeId, Assert.Single(person.FloatAccounts).FloatAccountTypeId);
    }

    [Fact] // rule: an invalid mobile number stops the person's save
    public void Person_with_an_invalid_mobile_is_refused()
    {
        var seed = SeedPlaceAndType("M");
        var name = "نامعتبر " + _tag;
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer();
            using var form = NewPersonForm(name, "0912", seed);
            Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            Assert.False(form.IsDisposed);
        });

        using var read = _app.CreateDbContext();
        Assert.False(read.Persons.Any(p => p.Name == name));
    }

    /// <summary>A person with a place, a reference and a float account of its own type.</summary>
    private (long PersonId, string Name) SeedPerson(string prefix)
    {
        var seed = SeedPlaceAndType(prefix);
        using var db = _app.CreateDbContext();
        var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountTypeId = seed.TypeId, ProvinceId = seed.ProvinceId, CountyId = seed.CountyId, DocDate = DateTime.Today, Code = prefix + _tag, Name = "مریم " + prefix + _tag, NationalCode = prefix + _tag, IsActive = true };
        person.PersonReferences.Add(new PersonReferences { Name = "معرف", PhoneNumber = "+989121234567", StudyResult = "خوب" });
        person.FloatAccounts.Add(new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountTypeId = seed.TypeId, Code = prefix + _tag, Name = person.Name, IsActive = true });
        db.Persons.Add(person);
        Save(db);
        return (person.Id, person.Name);
    }

    /// <summary>The person list as the main window opens it, searched for the text.</summary>
    private FrmPersonList SearchedPersonList(string text, long personId)
    {
        var list = new FrmPersonList(Factory, _app.Services.GetRequiredService<Belvivex.App.Modules.PrintModule.Services.IReportService>(), _app.Services.GetRequiredService<ICustomFieldsService>());
        list.Show();
        var grid = Ui.Field<DataGridView>(list, "personGrid");
        Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "person list empty");
        Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar").TxtLiveSearch.Text = text;
        Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1 && (long)grid.Rows[0].Cells[0].Value == personId), "search did not find the person");
        grid.CurrentCell = grid.Rows[0].Cells[1];
        return list;
    }

    [Fact] // job: a person is listed, found by the search, reopened and edited from the person list
    public void Person_is_listed_found_reopened_and_edited_from_the_list()
    {
        var (personId, name) = SeedPerson("L");
        SeedPerson("K");
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer();
            using var list = SearchedPersonList("L" + _tag, personId);
            var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar");
            FrmPerson Opened(Func<FrmPerson, bool> which) => Application.OpenForms.OfType<FrmPerson>().FirstOrDefault(which);

            // View: the person reopens read-only with its data and references.
            Ui.Call(toolbar, "BtnView_Click", null, EventArgs.Empty);
            FrmPerson view = null;
            Assert.True(Ui.PumpUntil(() => (view = Opened(f => !Ui.Field<TextBox>(f, "txtName").Enabled || Ui.Field<TextBox>(f, "txtName").ReadOnly)) != null
                                           && Ui.Field<TextBox>(view, "txtName").Text == name
                                           && (Ui.Field<DataGridView>(view, "dGVReference").DataSource as BindingList<PersonReferences>)?.Count == 1), "person not reopened");
            view.Close();

            // Edit: the name changed and saved; the list shows it again.
            Ui.Call(toolbar, "BtnEdit_Click", null, EventArgs.Empty);
            FrmPerson edit = null;
            Assert.True(Ui.PumpUntil(() => (edit = Opened(f => !f.IsDisposed)) != null && Ui.Field<TextBox>(edit, "txtName").Text == name), "person not opened for edit");
            Ui.Field<TextBox>(edit, "txtName").Text = name + " ویرایش";
            Ui.Wait((Task)Ui.Call(edit, "SaveAsync")!);
            var grid = Ui.Field<DataGridView>(list, "personGrid");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1 && (string)grid.Rows[0].Cells[2].Value == name + " ویرایش"), "edited name not listed");
        });

        using var read = _app.CreateDbContext();
        var person = read.Persons.Include(p => p.PersonReferences).Single(p => p.Id == personId);
        Assert.Equal(name + " ویرایش", person.Name);
        Assert.Single(person.PersonReferences);
    }

    [Fact] // job: a person without documents is deleted from the person list with its references and account
    public void Unused_person_is_deleted_from_the_list_with_its_references()
    {
        var (personId, _) = SeedPerson("D");
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer();
            using var list = SearchedPersonList("D" + _tag, personId);
            Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar"), "BtnDelete_Click", null, EventArgs.Empty);
            var grid = Ui.Field<DataGridView>(list, "personGrid");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 0), "person still listed");
        });

        using var read = _app.CreateDbContext();
        Assert.False(read.Persons.Any(p => p.Id == personId));
        Assert.False(read.PersonReferences.Any(r => r.PersonId == personId));
        Assert.False(read.FloatAccounts.Any(a => a.PersonId == personId));
    }

    [Fact] // job: the debtor list shows the posted debt of a person account
    public void Debtor_list_shows_the_posted_debt_of_a_person_account()
    {
        long accountId;
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = 1, Code = "B" + _tag, Name = "بدهکاران " + _tag, IsActive = true };
            var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "B" + _tag, Name = "علی " + _tag, NationalCode = "B" + _tag, IsActive = true };
            var account = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Person = person, Code = "B" + _tag, Name = "علی " + _tag, IsActive = true };
            var chart = new ChartOfAccounts { Code = "R" + _tag, Key = "KR" + _tag, Name = "دریافتنی " + _tag, Level = 1, FullPath = "R" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
            var docType = new AccDocTypes { Code = "R" + _tag, Name = "عمومی " + _tag, IsActive = true, UniqueId = Guid.NewGuid(), InsertDateTime = DateTime.Now };
            var doc = new AccDocs { CompanyId = 1, BranchId = 1, FiscalYearId = db.FiscalYears.First().Id, AccDocType = docType, DocNo = _tag, DocDate = DateTime.Today };
            doc.AccDocDetails.Add(new AccDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = doc.FiscalYearId, ChartOfAccount = chart, FloatAccount = account, Debit = 500_000m });
            doc.AccDocDetails.Add(new AccDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = doc.FiscalYearId, ChartOfAccount = chart, FloatAccount = account, Credit = 120_000m });
            db.AccDocs.Add(doc);
            Save(db);
            accountId = account.Id;
        }

        List<FrmDebtorCustomersList.DebtorCustomerViewModel> rows = null;
        Ui.Run(() =>
        {
            using var form = new FrmDebtorCustomersList(Factory);
            form.Show();
            using (Dialogs.Answer())
                Ui.Wait((Task)Ui.Call(form, "LoadDataAsync", "")!);
            rows = Ui.Field<List<FrmDebtorCustomersList.DebtorCustomerViewModel>>(form, "_lastFilteredData");
        });

        var row = Assert.Single(rows, r => r.PersonFloatAccountId == accountId);
        Assert.Equal(380_000m, row.DebtAmount);
    }

    [Fact] // job: the creditor list shows the posted credit of a person account
    public void Creditor_list_shows_the_posted_credit_of_a_person_account()
    {
        long accountId;
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = 1, Code = "C" + _tag, Name = "بستانکاران " + _tag, IsActive = true };
            var person = new Persons { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "C" + _tag, Name = "حسن " + _tag, NationalCode = "C" + _tag, IsActive = true };
            var account = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Person = person, Code = "C" + _tag, Name = "حسن " + _tag, IsActive = true };
            var chart = new ChartOfAccounts { Code = "Q" + _tag, Key = "KQ" + _tag, Name = "پرداختنی " + _tag, Level = 1, FullPath = "Q" + _tag, IsActive = true, UniqueId = Guid.NewGuid() };
            var docType = new AccDocTypes { Code = "Q" + _tag, Name = "عمومی " + _tag, IsActive = true, UniqueId = Guid.NewGuid(), InsertDateTime = DateTime.Now };
            var doc = new AccDocs { CompanyId = 1, BranchId = 1, FiscalYearId = db.FiscalYears.First().Id, AccDocType = docType, DocNo = "Q" + _tag, DocDate = DateTime.Today };
            doc.AccDocDetails.Add(new AccDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = doc.FiscalYearId, ChartOfAccount = chart, FloatAccount = account, Credit = 500_000m });
            doc.AccDocDetails.Add(new AccDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = doc.FiscalYearId, ChartOfAccount = chart, FloatAccount = account, Debit = 120_000m });
            db.AccDocs.Add(doc);
            Save(db);
            accountId = account.Id;
        }

        FrmCreditorCustomersList.CreditorCustomerViewModel row = null;
        Ui.Run(() =>
        {
            using var form = new FrmCreditorCustomersList(Factory);
            form.Show();
            using (Dialogs.Answer())
                Assert.True(Ui.PumpUntil(() => (row = Ui.Field<List<FrmCreditorCustomersList.CreditorCustomerViewModel>>(form, "_creditorList")
                    .FirstOrDefault(r => r.PersonFloatAccountId == accountId)) != null), "creditor not listed");
        });

        Assert.Equal(380_000m, row.CreditAmount);
    }

    [Fact] // job: a product with units, a conversion, a price and its account is saved and listed
    public void Product_is_created_with_units_conversion_price_and_account_and_listed()
    {
        long typeId, eachId, cartonId, priceTypeId;
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = 1, Code = "G" + _tag, Name = "کالا " + _tag, IsActive = true };
            var each = new Units { Code = "E" + _tag, Name = "عدد " + _tag, IsActive = true };
            var carton = new Units { Code = "K" + _tag, Name = "کارتن " + _tag, IsActive = true };
            var priceType = new PriceTypes { Code = _tag, Name = "فروش " + _tag, IsActive = true };
            db.AddRange(type, each, carton, priceType);
            Save(db);
            (typeId, eachId, cartonId, priceTypeId) = (type.Id, each.Id, carton.Id, priceType.Id);
        }

        var name = "شیر " + _tag;
        IReadOnlyList<FrmProdutcList.ProductRow> listed = null;
        Ui.Run(() =>
        {
            using (var form = FormFactory.CreateProductForm(new Products(), true))
            {
                form.Show();
                // The code, name and unit boxes are filled together at the end of the form's load.
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "_txtCode").Text.Length > 0), "product form did not load");
                Ui.Field<TextBox>(form, "_txtName").Text = name;
                Ui.Field<ComboBox>(form, "_cmbAccountType").SelectedValue = typeId;
                Ui.Field<ComboBox>(form, "_cmbUnit").SelectedValue = eachId;
                Ui.Field<ComboBox>(form, "_cmbDefaultUnit").SelectedValue = cartonId;
                Ui.Field<DataGridView>(form, "_dgvConversions").Rows.Add(cartonId, "12");
                Ui.Field<DataGridView>(form, "_dgvPrices").Rows.Add(priceTypeId, cartonId, "1200000");
                using (Dialogs.Answer())
                    Ui.Wait((Task)Ui.Call(form, "SaveProductFormAsync")!);
            }

            using var list = new FrmProdutcList(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            list.Show();
            Ui.Wait((Task)Ui.Call(list, "LoadProductRowsAsync")!);
            listed = list.Rows;
        });

        using var read = _app.CreateDbContext();
        var product = read.Products.Include(p => p.FloatAccount).Single(p => p.Name == name);
        Assert.Equal(eachId, product.UnitId);
        Assert.Equal(cartonId, product.DefaultUnitId);
        Assert.Equal("G" + _tag + "-0001", product.FloatAccount.Code);
        Assert.Equal(12m, read.ProductUnitConversions.Single(c => c.ProductId == product.Id).ConversionRate);
        Assert.Equal(1_200_000m, read.ProductPrices.Single(p => p.ProductId == product.Id).Price);
        Assert.Contains(listed, r => r.Id == product.Id && r.UnitName == "عدد " + _tag);
    }

    [Fact] // rule: the main unit converts at 1, another unit at its active conversion rate, an inactive one at 1
    public async Task Conversion_rate_is_one_for_the_main_unit_and_the_active_rate_otherwise()
    {
        long productId, eachId, cartonId, packId;
        using (var db = _app.CreateDbContext())
        {
            var type = new FloatAccountTypes { CompanyId = 1, Code = "V" + _tag, Name = "کالا " + _tag, IsActive = true };
            var each = new Units { Code = "1" + _tag, Name = "عدد" + _tag, IsActive = true };
            var carton = new Units { Code = "2" + _tag, Name = "کارتن" + _tag, IsActive = true };
            var pack = new Units { Code = "3" + _tag, Name = "بسته" + _tag, IsActive = true };
            var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "V" + _tag, Name = "کالا " + _tag, Unit = each, DefaultUnit = each };
            var packConversion = new ProductUnitConversions { CompanyId = 1, BranchId = 1, Code = 2, Unit = pack, ConversionRate = 6m, IsActive = true };
            product.ProductUnitConversions.Add(new ProductUnitConversions { CompanyId = 1, BranchId = 1, Code = 1, Unit = carton, ConversionRate = 12m, IsActive = true });
            product.ProductUnitConversions.Add(packConversion);
            db.Products.Add(product);
            Save(db);
            // A new row's false IsActive is left to the column default (true), so the pack is
            // deactivated afterwards, as an edit does.
            packConversion.IsActive = false;
            Save(db);
            (productId, eachId, cartonId, packId) = (product.Id, each.Id, carton.Id, pack.Id);
        }

        var units = _app.Services.GetRequiredService<IUnitService>();
        Assert.Equal(1m, await units.GetConversionRateAsync(productId, eachId, eachId));
        Assert.Equal(12m, await units.GetConversionRateAsync(productId, cartonId, eachId));
        Assert.Equal(1m, await units.GetConversionRateAsync(productId, packId, eachId));
    }

    [Theory] // rule: person numbers are stored in E.164 (Persian digits and landlines too)
    [InlineData("09121234567", "+989121234567")]
    [InlineData("۰۹۱۲۱۲۳۴۵۶۷", "+989121234567")]
    [InlineData("02122334455", "+982122334455")]
    public void Person_phone_numbers_are_normalized_to_E164(string typed, string stored)
    {
        Assert.True(PhoneNumberHelper.TryNormalizeToE164(typed, out var e164));
        Assert.Equal(stored, e164);
    }

    /// <summary>
    /// Answers open message boxes with Yes/OK and lets a handler fill in other modal dialogs while
    /// the UI thread pumps (timer ticks run inside modal loops and Ui.PumpUntil).
    /// </summary>
    private static class Dialogs
    {
        public static IDisposable Answer(Func<Form, bool> handler = null)
        {
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (handled.Contains(form) || !form.Visible) continue;
                    if (form is FrmCustomMessageBox)
                    {
                        handled.Add(form);
                        form.DialogResult = DialogResult.Yes;
                    }
                    else if (handler != null && handler(form))
                    {
                        handled.Add(form);
                    }
                }
            };
            timer.Start();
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
