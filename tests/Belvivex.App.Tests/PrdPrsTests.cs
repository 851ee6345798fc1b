using System.ComponentModel;
using System.Data;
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
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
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

    [Fact] // job: a city is added from the city list with no row selected (its county picked in the city form), and a person is saved with them
    public void City_is_added_under_its_county_from_the_city_list()
    {
        var seed = SeedPlaceAndType("T");
        var name = "تجریش " + _tag;
        long cityId = 0;
        Ui.Run(() =>
        {
            using var list = new FrmCityList(Factory);
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null), "city list did not load");
            // Searched for the new city: no row is left to select.
            Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "dtpData").TxtLiveSearch.Text = name;
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null && grid.Rows.Count == 0), "search left rows");
            Task define = null;
            using (Dialogs.Answer(f =>
            {
                // The county picker, once loaded: a county not listed closes it (the save then fails rather than waits).
                if (f.GetType().Name.StartsWith("FrmSelector") && Ui.Field<DataGridView>(f, "dgvItems").Enabled)
                {
                    if (!Pick(f, "کرج T" + _tag)) f.Close();
                    return true;
                }
                // The dialog fills its boxes when it has loaded; the county name is the last one.
                if (f is not FrmCity city || !f.Visible || Ui.Field<TextBox>(city, "txtCountyName").Text.Length == 0) return false;
                define = DefineAsync(city);
                return true;
            }))
                Ui.Wait((Task)Ui.Call(list, "AddCityAsync")!);
            Assert.True(define != null, "city form not opened");
            Ui.Wait(define);

            async Task DefineAsync(FrmCity city)
            {
                // The county button lists the active counties; the seeded one is picked.
                await (Task)Ui.Call(city, "RunBtnCountyIdClickAsync")!;
                Ui.Field<TextBox>(city, "txtName").Text = name;
                Ui.Field<TextBox>(city, "txtCode").Text = _tag;
                Ui.Call(city, "BtnOk_Click", null, EventArgs.Empty);
            }

            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1), "city not listed");
            cityId = (long)grid.Rows[0].Cells["Id"].Value;

            // A person saved with the province, county and the new city.
            using var answer = Dialogs.Answer();
            using var form = NewPersonForm("بهرام " + _tag, "09121234568", seed);
            Ui.Field<TextBox>(form, "txtNationalCode").Text = (DateTime.Now.Ticks % 10_000_000_000).ToString("D10");
            var cities = Ui.Field<ComboBox>(form, "cmbCity");
            Assert.True(Ui.PumpUntil(() => cities.Items.Count > 0), "cities not listed");
            Pick(cities, cityId);
            Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            Assert.True(form.IsDisposed, "form not closed after save");
        });

        using var read = _app.CreateDbContext();
        Assert.Equal(seed.CountyId, read.Cities.Single(c => c.Id == cityId).CountyId);
        var person = read.Persons.Single(p => p.Name == "بهرام " + _tag);
        Assert.Equal(seed.CountyId, person.CountyId);
        Assert.Equal(cityId, person.CityId);
    }

    [Fact] // job: a province is added from the province list, then a county from the county list with no row selected (its province picked in the county form), then one under the selected county's province
    public void Province_and_county_are_added_from_their_lists()
    {
        long provinceId = 0;
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            using (var provinces = new FrmProvinceList(Factory))
            using (Dialogs.Answer(f =>
            {
                // The dialog shows the placeholder name when it has loaded; its save button runs btnOk_Click.
                if (f is not FrmProvince province || !f.Visible || Ui.Field<TextBox>(province, "txtName").Text.Length == 0) return false;
                Ui.Field<TextBox>(province, "txtName").Text = "تهران N" + _tag;
                Ui.Call(province, "btnOk_Click", null, EventArgs.Empty);
                return true;
            }, boxes))
                Ui.Wait((Task)Ui.Call(provinces, "AddProvinceAsync")!);
            Assert.Empty(boxes);

            using (var db = _app.CreateDbContext())
                provinceId = db.Provinces.Single(p => p.Name == "تهران N" + _tag).Id;

            using var list = new FrmCountyList(Factory);
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null), "county list did not load");
            // Searched for the new county: no row is left to select.
            Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "dtpData").TxtLiveSearch.Text = "دماوند " + _tag;
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null && grid.Rows.Count == 0), "search left rows");
            Task define = null;
            using (Dialogs.Answer(f =>
            {
                if (Pick(f, "تهران N" + _tag)) return true;
                if (f is not FrmCounty county || Ui.Field<TextBox>(county, "txtProvince").Text.Length == 0) return false;
                define = DefineAsync(county);
                return true;
            }, boxes))
                Ui.Wait((Task)Ui.Call(list, "AddCountyAsync")!);
            Assert.True(define != null, "county form not opened");
            Ui.Wait(define);

            async Task DefineAsync(FrmCounty county)
            {
                // The province button lists the active provinces; the new one is picked.
                await (Task)Ui.Call(county, "btnChange_ClickAsync")!;
                Ui.Field<TextBox>(county, "txtName").Text = "دماوند " + _tag;
                Ui.Call(county, "btnSave_Click", null, EventArgs.Empty);
            }

            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells["Name"].Value == "دماوند " + _tag)), "county not listed");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == "دماوند " + _tag).Cells["Name"];
            using (Dialogs.Answer(f =>
            {
                if (f is not FrmCounty county || Ui.Field<TextBox>(county, "txtProvince").Text.Length == 0) return false;
                Ui.Field<TextBox>(county, "txtName").Text = "ری " + _tag;
                Ui.Call(county, "btnSave_Click", null, EventArgs.Empty);
                return true;
            }, boxes))
                Ui.Wait((Task)Ui.Call(list, "AddCountyAsync")!);
        });

        Assert.Empty(boxes);
        using var read = _app.CreateDbContext();
        Assert.Equal(provinceId, read.Counties.Single(c => c.Name == "دماوند " + _tag).ProvinceId);
        var saved = read.Counties.Single(c => c.Name == "ری " + _tag);
        Assert.Equal(provinceId, saved.ProvinceId);
        Assert.NotEmpty(saved.Code);
    }

    [Fact] // job: a person category is added from the category list without an error box
    public void Person_category_is_added_from_the_category_list()
    {
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            using var list = new FrmPersonCategoryList(Factory);
            list.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<DataGridView>(list, "DgvCategoryList").Enabled), "category list did not load");
            using (Dialogs.Answer(f =>
            {
                // The dialog has loaded when its sort box shows the next sort index; the sort is left empty.
                if (f is not FrmPersonCategory category || Ui.Field<TextBox>(category, "txtSort").Text.Length == 0) return false;
                Ui.Field<TextBox>(category, "txtCode").Text = "G" + _tag;
                Ui.Field<TextBox>(category, "txtTitle").Text = "همکاران " + _tag;
                Ui.Field<TextBox>(category, "txtSort").Text = "";
                // Clicked from the message loop, so that a box it shows is answered by this timer.
                category.BeginInvoke(new Action(() => Ui.Call(category, "btnSave_Click", null, EventArgs.Empty)));
                return true;
            }, boxes))
            {
                Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "TblToolbar"), "BtnAdd_Click", null, EventArgs.Empty);
                var grid = Ui.Field<DataGridView>(list, "DgvCategoryList");
                Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells["عنوان"].Value == "همکاران " + _tag)), "category not listed");
                Ui.PumpUntil(() => false, 1500); // an error after the save would show here
            }
        });

        Assert.Empty(boxes);
        using var read = _app.CreateDbContext();
        var saved = read.PersonCategories.Single(c => c.Code == "G" + _tag);
        Assert.Equal("همکاران " + _tag, saved.Name);
        Assert.NotNull(saved.SortIndex);
    }

    [Fact] // job: a person category with a category under it is edited from the category list of its parent
    public void Person_category_is_edited_from_the_list_of_its_parent()
    {
        var (root, _, grandchild) = PersonCategoryTree();
        var boxes = EditPersonCategoryFromListOf(root.Id, category =>
        {
            Ui.Field<TextBox>(category, "txtCode").Text = "C2" + _tag;
            Ui.Field<TextBox>(category, "txtTitle").Text = "خرده " + _tag;
        });

        Assert.Empty(boxes);
        using var read = _app.CreateDbContext();
        // The category's new code and name reach the full code and name of the category under it.
        var under = read.PersonCategories.Single(c => c.Id == grandchild.Id);
        Assert.Equal("R" + _tag + "-C2" + _tag + "-G" + _tag, under.FullCode);
        Assert.Equal("مشتری " + _tag + "-خرده " + _tag + "-تهران " + _tag, under.FullName);
    }

    [Fact] // job: a person category under a sub-category is edited from the category list of that sub-category and stays under it
    public void Person_category_under_a_sub_category_keeps_its_parent_when_edited()
    {
        var (_, child, grandchild) = PersonCategoryTree();
        var boxes = EditPersonCategoryFromListOf(child.Id, category => Ui.Field<TextBox>(category, "txtTitle").Text = "شیراز " + _tag);

        Assert.Empty(boxes);
        using var read = _app.CreateDbContext();
        var edited = read.PersonCategories.Single(c => c.Id == grandchild.Id);
        Assert.Equal(child.Id, edited.ParentId);
        Assert.Equal("مشتری " + _tag + "-عمده " + _tag + "-شیراز " + _tag, edited.FullName);
    }

    /// <summary>Three person categories, each under the one before it (levels 1 to 3).</summary>
    private (PersonCategories root, PersonCategories child, PersonCategories grandchild) PersonCategoryTree()
    {
        using var db = _app.CreateDbContext();
        // The model has no parent navigation: each level is saved before the one under it.
        var root = new PersonCategories { CompanyId = 1, BranchId = 1, Code = "R" + _tag, Name = "مشتری " + _tag, FullCode = "R" + _tag, FullName = "مشتری " + _tag, Level = 1, SortIndex = 1, IsActive = true };
        db.Add(root);
        Save(db);
        var child = new PersonCategories { CompanyId = 1, BranchId = 1, ParentId = root.Id, Code = "C" + _tag, Name = "عمده " + _tag, FullCode = "R" + _tag + "-C" + _tag, FullName = "مشتری " + _tag + "-عمده " + _tag, Level = 2, SortIndex = 2, IsActive = true };
        db.Add(child);
        Save(db);
        var grandchild = new PersonCategories { CompanyId = 1, BranchId = 1, ParentId = child.Id, Code = "G" + _tag, Name = "تهران " + _tag, FullCode = "R" + _tag + "-C" + _tag + "-G" + _tag, FullName = "مشتری " + _tag + "-عمده " + _tag + "-تهران " + _tag, Level = 3, SortIndex = 3, IsActive = true };
        db.Add(grandchild);
        Save(db);
        return (root, child, grandchild);
    }

    /// <summary>Opens the category list of this parent, edits its one row in FrmPersonCategory and saves it; the message boxes shown.</summary>
    private List<string> EditPersonCategoryFromListOf(long parentId, Action<FrmPersonCategory> edit)
    {
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            using var list = new FrmPersonCategoryList(Factory, parentId);
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "DgvCategoryList");
            Assert.True(Ui.PumpUntil(() => grid.Enabled && grid.Rows.Count == 1), "category list did not load");
            grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            using (Dialogs.Answer(f =>
            {
                // The dialog has loaded when its code box and its parent list are filled.
                if (f is not FrmPersonCategory category || Ui.Field<TextBox>(category, "txtCode").Text.Length == 0
                    || Ui.Field<ComboBox>(category, "cmbParent").DataSource == null) return false;
                edit(category);
                category.BeginInvoke(new Action(() => Ui.Call(category, "btnSave_Click", null, EventArgs.Empty)));
                return true;
            }, boxes))
                Ui.Wait((Task)Ui.Call(list, "HandleEditButtonClick")!);
        });
        return boxes;
    }

    [Fact] // job: a product category under a sub-category, and that sub-category, are edited from the category list of their parent
    public void Product_category_is_edited_from_the_list_of_its_parent()
    {
        ProductCategories root, child, grandchild;
        using (var db = _app.CreateDbContext())
        {
            root = new ProductCategories { CompanyId = 1, BranchId = 1, Code = "R" + _tag, Name = "خوراکی " + _tag, FullCode = "R" + _tag, FullName = "خوراکی " + _tag, Level = 1, SortIndex = 1, IsActive = true };
            child = new ProductCategories { CompanyId = 1, BranchId = 1, Parent = root, Code = "C" + _tag, Name = "لبنیات " + _tag, FullCode = "R" + _tag + "-C" + _tag, FullName = "خوراکی " + _tag + "-لبنیات " + _tag, Level = 2, SortIndex = 2, IsActive = true };
            grandchild = new ProductCategories { CompanyId = 1, BranchId = 1, Parent = child, Code = "G" + _tag, Name = "ماست " + _tag, FullCode = "R" + _tag + "-C" + _tag + "-G" + _tag, FullName = "خوراکی " + _tag + "-لبنیات " + _tag + "-ماست " + _tag, Level = 3, SortIndex = 3, IsActive = true };
            db.AddRange(root, child, grandchild);
            Save(db);
        }

        var boxes = new List<string>();
        Ui.Run(() =>
        {
            // Each list shows the children of its parent; the only row is opened, renamed and saved.
            void Edit(long parentId, string code, string name)
            {
                using var list = new FrmProductCategoryList(Factory, parentId);
                list.Show();
                var grid = Ui.Field<DataGridView>(list, "DgvList");
                Assert.True(Ui.PumpUntil(() => grid.Enabled && grid.Rows.Count == 1), "category list did not load");
                grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                using (Dialogs.Answer(f =>
                {
                    // The dialog has loaded when its code box and its parent list are filled.
                    if (f is not FrmProductCategory category || Ui.Field<TextBox>(category, "txtCode").Text.Length == 0
                        || Ui.Field<ComboBox>(category, "cbParentProductCategories").DataSource == null) return false;
                    Ui.Field<TextBox>(category, "txtCode").Text = code;
                    Ui.Field<TextBox>(category, "txtName").Text = name;
                    category.BeginInvoke(new Action(() => Ui.Call(category, "BtnSave_Click", null, EventArgs.Empty)));
                    return true;
                }, boxes))
                    Ui.Wait((Task)Ui.Call(list, "EditSelectedAsync")!);
            }

            Edit(child.Id, "G2" + _tag, "دوغ " + _tag);
            Edit(root.Id, "C2" + _tag, "لبنی " + _tag);
        });

        Assert.Empty(boxes);
        using var read = _app.CreateDbContext();
        var edited = read.ProductCategories.Single(c => c.Id == grandchild.Id);
        Assert.Equal(child.Id, edited.ParentId);
        // The sub-category's new code and name reach the full code and name of the category under it.
        Assert.Equal("R" + _tag + "-C2" + _tag + "-G2" + _tag, edited.FullCode);
        Assert.Equal("خوراکی " + _tag + "-لبنی " + _tag + "-دوغ " + _tag, edited.FullName);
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

    [Fact] // job: a customer is defined with place, normalized numbers, a reference and its float account; two more without a national code are saved, and each reopens from the list
    public void Person_is_created_with_place_normalized_numbers_reference_and_account()
    {
        var seed = SeedPlaceAndType("P");
        var name = "سارا کریمی " + _tag;
        var noCode = new[] { "شرکت پخش آلفا " + _tag, "رضا موقت " + _tag };
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer();
            using var form = NewPersonForm(name, "09121234567", seed);
            Ui.Field<TextBox>(form, "txtNationalCode").Text = "0012345679";
            // The reference row as typed into the grid. Mono's DataGridView throws when a bound list
            // grows while the grid shows its new row, so that row is off while the reference goes in.
            var references = Ui.Field<DataGridView>(form, "dGVReference");
            references.AllowUserToAddRows = false;
            ((BindingList<PersonReferences>)references.DataSource).Add(new PersonReferences { Name = "معرف", PhoneNumber = "02122334455", StudyResult = "مثبت" });
            references.AllowUserToAddRows = true;
            Ui.Wait((Task)Ui.Call(form, "SaveAsync")!);
            Assert.True(form.IsDisposed, "form not closed after save");

            // Two persons with the national code left blank are saved too; each of the three reopens from the list.
            for (var i = 0; i < noCode.Length; i++)
            {
                using var other = NewPersonForm(noCode[i], "0912123456" + i, seed);
                Ui.Wait((Task)Ui.Call(other, "SaveAsync")!);
                Assert.True(other.IsDisposed, noCode[i] + " not saved");
            }
            foreach (var saved in noCode.Prepend(name))
            {
                using var host = new Form { ClientSize = new Size(1200, 800) };
                using var db = _app.CreateDbContext();
                using var list = SearchedPersonList(saved, db.Persons.Single(p => p.Name == saved).Id, host);
                Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar"), "BtnView_Click", null, EventArgs.Empty);
                FrmPerson view = null;
                Assert.True(Ui.PumpUntil(() => (view = Application.OpenForms.OfType<FrmPerson>().FirstOrDefault(f => Ui.Field<TextBox>(f, "txtName").Text == saved)) != null), saved + " not reopened");
                view.Close();
            }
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

    /// <summary>
    /// The person list as the main menu opens it (in a tab of the main window's tab host), its dropdown set to the choice
    /// (0 every person; null keeps the default), searched for the text.
    /// </summary>
    private FrmPersonList SearchedPersonList(string text, long personId, Form host, int? choice = 0)
    {
        var list = new FrmPersonList(Factory, _app.Services.GetRequiredService<Belvivex.App.Modules.PrintModule.Services.IReportService>(), _app.Services.GetRequiredService<ICustomFieldsService>());
        var tabs = new Belvivex.App.Controls.TabHost { Dock = DockStyle.Fill };
        host.Controls.Add(tabs);
        host.Show();
        tabs.OpenTab(list.Text, () => list);
        var grid = Ui.Field<DataGridView>(list, "personGrid");
        var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar");
        if (choice != null) toolbar.CmbSelectType2.SelectedIndex = choice.Value;
        Assert.True(Ui.PumpUntil(() => grid.Rows.Count > 0), "person list empty");
        toolbar.TxtLiveSearch.Text = text;
        Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1 && (long)grid.Rows[0].Cells[0].Value == personId), "search did not find the person");
        grid.CurrentCell = grid.Rows[0].Cells[1];
        return list;
    }

    [Fact] // job: a person is listed, found by the search, narrowed by its category, reopened and edited from the person list
    public void Person_is_listed_found_reopened_and_edited_from_the_list()
    {
        var (personId, name) = SeedPerson("L");
        var (otherId, other) = SeedPerson("K");
        using (var db = _app.CreateDbContext())
        {
            var listed = db.Persons.Find(personId);
            listed.MobileNumber = "+989121110000";
            listed.PersonCategory = new PersonCategories { CompanyId = 1, BranchId = 1, Code = "L" + _tag, Name = "گروه " + _tag, IsActive = true };
            db.Persons.Find(otherId).PhoneNumber = "+982122220000";
            Save(db);
        }
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer();
            using var host = new Form { ClientSize = new Size(1200, 800) };
            using var list = SearchedPersonList("L" + _tag, personId, host, choice: null);
            var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar");
            // The category dropdown: its three choices, the persons in a category chosen as the list opens.
            Assert.Equal(new object[] { 0, 1, 2 }, toolbar.CmbSelectType2.Items.Cast<KeyValuePair<int, string>>().Select(i => (object)i.Key));
            Assert.Equal(1, toolbar.CmbSelectType2.SelectedValue);
            FrmPerson Opened(Func<FrmPerson, bool> which) => Application.OpenForms.OfType<FrmPerson>().FirstOrDefault(which);

            // PDF: the report preview lists the listed persons' code, name, phone, category and account type.
            string[] Row(string prefix, string personName, string phone, string category) => new[] { prefix + _tag, personName, phone, category, "مشتریان " + prefix + _tag };
            string[][] Pdf()
            {
                DataTable shown = null;
                using var preview = Dialogs.Answer(f =>
                {
                    if (f is not FastReport.Preview.PreviewForm) return false;
                    shown = Ui.Field<FastReport.Report>(f, "_report").GetDataSource("MainData").Table;
                    f.DialogResult = DialogResult.Cancel;
                    return true;
                });
                Ui.Call(toolbar, "BtnToPDF_Click", null, EventArgs.Empty);
                Assert.True(Ui.PumpUntil(() => shown != null), "no report preview");
                return shown.Rows.Cast<DataRow>().Select(r => new[] { 1, 2, 3, 4, 5 }.Select(c => (string)r[c]).ToArray()).OrderBy(r => r[0]).ToArray();
            }
            Assert.Equal(new[] { Row("L", name, "+989121110000", "گروه " + _tag) }, Pdf());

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

            // Searched for both persons: in a category only the one; every person, the two; in none, the other.
            bool Listed(params long[] ids) => grid.Rows.Cast<DataGridViewRow>().Select(r => (long)r.Cells[0].Value).OrderBy(i => i).SequenceEqual(ids.OrderBy(i => i));
            toolbar.TxtLiveSearch.Text = _tag;
            Assert.True(Ui.PumpUntil(() => Listed(personId)), "search did not keep to the category");
            toolbar.CmbSelectType2.SelectedIndex = 0;
            Assert.True(Ui.PumpUntil(() => Listed(personId, otherId)), "every person not listed");
            Assert.Equal(new[] { Row("K", other, "+982122220000", ""), Row("L", name + " ویرایش", "+989121110000", "گروه " + _tag) }, Pdf());
            toolbar.CmbSelectType2.SelectedIndex = 2;
            Assert.True(Ui.PumpUntil(() => Listed(otherId)), "person without a category not listed alone");
            Assert.Equal(new[] { Row("K", other, "+982122220000", "") }, Pdf());
            toolbar.CmbSelectType2.SelectedIndex = 1;
            Assert.True(Ui.PumpUntil(() => Listed(personId)), "person in the category not listed alone");
        });

        using var read = _app.CreateDbContext();
        var person = read.Persons.Include(p => p.PersonReferences).Single(p => p.Id == personId);
        Assert.Equal(name + " ویرایش", person.Name);
        Assert.Single(person.PersonReferences);
    }

    [Fact] // job: the person list, sorted by its custom field's column, previews the listed person with the PDF button
    public async Task Person_list_sorted_by_a_custom_field_previews_the_person()
    {
        var (personId, _) = SeedPerson("F");
        long fieldId;
        using (var db = _app.CreateDbContext())
        {
            db.Persons.Find(personId).CustomField1 = "آبی";
            var field = AppFixture.Filled(new FormsCustomFields { CompanyId = 1, BranchId = 1, RelatedFormName = nameof(FrmPerson), RelatedFormFaName = "شخص", FieldName = "CustomField1", LabelText = "رنگ " + _tag, IsActive = true });
            db.FormsCustomFields.Add(field);
            db.SaveChanges();
            fieldId = field.Id;
        }
        await Belvivex.App.Utilities.Cache.CustomFieldsCache.ReloadAsync(Factory);
        try
        {
            DataTable shown = null;
            Ui.Run(() =>
            {
                using var answer = Dialogs.Answer(f =>
                {
                    if (f is not FastReport.Preview.PreviewForm) return false;
                    shown = Ui.Field<FastReport.Report>(f, "_report").GetDataSource("MainData").Table;
                    f.DialogResult = DialogResult.Cancel;
                    return true;
                });
                using var host = new Form { ClientSize = new Size(1200, 800) };
                using var list = SearchedPersonList("F" + _tag, personId, host);
                // A click on the custom field column's header, then the PDF button.
                var grid = Ui.Field<DataGridView>(list, "personGrid");
                var column = grid.Columns["CustomField1"];
                var header = grid.GetCellDisplayRectangle(column.Index, -1, false);
                Ui.Call(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(column.Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0)));
                Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar"), "BtnToPDF_Click", null, EventArgs.Empty);
                Assert.True(Ui.PumpUntil(() => shown != null), "no report preview");
            });
            var row = Assert.Single(shown.Rows.Cast<DataRow>());
            Assert.Equal("F" + _tag, row[1]);
            Assert.Equal("آبی", row["CustomField1"]);
        }
        finally
        {
            using (var db = _app.CreateDbContext())
            {
                db.FormsCustomFields.Remove(db.FormsCustomFields.Find(fieldId));
                db.SaveChanges();
            }
            await Belvivex.App.Utilities.Cache.CustomFieldsCache.ReloadAsync(Factory);
        }
    }

    [Fact] // job: a person without documents is deleted from the person list with its references and account, asked once
    public void Unused_person_is_deleted_from_the_list_with_its_references()
    {
        var (personId, _) = SeedPerson("D");
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer(boxes: boxes);
            using var host = new Form { ClientSize = new Size(1200, 800) };
            using var list = SearchedPersonList("D" + _tag, personId, host);
            Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar"), "BtnDelete_Click", null, EventArgs.Empty);
            var grid = Ui.Field<DataGridView>(list, "personGrid");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 0), "person still listed");
            Ui.PumpUntil(() => false, 1500); // a second delete would ask and fail here
        });

        // One confirmation, one success note, no error box.
        Assert.Equal(new[] { MessageBoxIcon.Warning.ToString(), MessageBoxIcon.Information.ToString() }, boxes.Select(b => b.Substring(0, b.IndexOf(':'))));

        using var read = _app.CreateDbContext();
        Assert.False(read.Persons.Any(p => p.Id == personId));
        Assert.False(read.PersonReferences.Any(r => r.PersonId == personId));
        Assert.False(read.FloatAccounts.Any(a => a.PersonId == personId));
    }

    [Fact] // job: a person whose account only an invoice uses is deactivated, not deleted, from the person list
    public void Person_used_only_by_an_invoice_is_deactivated_from_the_list()
    {
        var (personId, _) = SeedPerson("V");
        using (var db = _app.CreateDbContext())
        {
            var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "V" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
            db.Add(new Invoices { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, Warehouse = warehouse, PersonFloatAccountId = db.FloatAccounts.Single(a => a.PersonId == personId).Id, InvoiceTypeId = (long)AppEnums.InvoiceType.Sale, DocNo = "V" + _tag, DocDate = DateTime.Today, InsertedBy = _app.AdminId });
            Save(db);
        }
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            using var answer = Dialogs.Answer(boxes: boxes);
            using var host = new Form { ClientSize = new Size(1200, 800) };
            using var list = SearchedPersonList("V" + _tag, personId, host);
            Ui.Call(Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "toolbar"), "BtnDelete_Click", null, EventArgs.Empty);
            Assert.True(Ui.PumpUntil(() => boxes.Any(b => !b.StartsWith(MessageBoxIcon.Warning.ToString()))), "no closing box");
            Ui.PumpUntil(() => false, 1500);
        });

        // Asked, asked again for a used person, then the success note; no error box.
        Assert.Equal(new[] { MessageBoxIcon.Warning.ToString(), MessageBoxIcon.Warning.ToString(), MessageBoxIcon.Information.ToString() }, boxes.Select(b => b.Substring(0, b.IndexOf(':'))));
        using var read = _app.CreateDbContext();
        Assert.False(read.Persons.Single(p => p.Id == personId).IsActive);
        Assert.False(read.FloatAccounts.Single(a => a.PersonId == personId).IsActive);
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

    [Fact] // job: a product is defined (type, seeded account type, units) from the list, given a conversion and a seeded-type price, listed, reopened, edited and deleted
    public void Product_is_defined_with_account_units_conversion_and_price_then_edited_and_deleted()
    {
        long priceTypeId;
        using (var db = _app.CreateDbContext())
        {
            db.AddRange(new Units { Code = "E" + _tag, Name = "عدد " + _tag, IsActive = true }, new Units { Code = "K" + _tag, Name = "کارتن " + _tag, IsActive = true });
            Save(db);
            // The seeded sale price type.
            priceTypeId = db.PriceTypes.Single(t => t.Name == "قیمت فروش").Id;
        }

        var name = "شیر " + _tag;
        Ui.Run(() =>
        {
            using var host = new Form { ClientSize = new Size(1200, 800) };
            var tabs = new Belvivex.App.Controls.TabHost { Dock = DockStyle.Fill };
            host.Controls.Add(tabs);
            host.Show();
            Belvivex.App.Controls.TabManager.MainTabHost = tabs;
            using var list = new FrmProdutcList(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null), "product list did not load");

            // Add: the product form, its type, account type and unit pickers, then save.
            // The account type is one the seed gives under the product form's root 0304.
            var picks = new Queue<string>(new[] { "کالا", "کالای تجاری", "عدد " + _tag, "کارتن " + _tag });
            Task define = null;
            using (Dialogs.Answer(f =>
            {
                if (picks.Count > 0 && Pick(f, picks.Peek())) { picks.Dequeue(); return true; }
                if (f is not FrmProduct product || Ui.Field<TextBox>(product, "txtCode").Text.Length == 0) return false;
                define = DefineAsync(product);
                return true;
            }))
                Ui.Wait((Task)Ui.Call(list, "AddNewProduct")!);
            Ui.Wait(define);

            async Task DefineAsync(FrmProduct product)
            {
                await (Task)Ui.Call(product, "btnProductType_ClickAsync")!;
                await (Task)Ui.Call(product, "btnFloatAccountType_ClickAsync", (object)null)!;
                await (Task)Ui.Call(product, "btnUnit_ClickAsync")!;
                await (Task)Ui.Call(product, "btnDefaultUnit_ClickAsync")!;
                Ui.Field<TextBox>(product, "txtCode").Text = "P" + _tag;
                Ui.Field<TextBox>(product, "txtName").Text = name;
                Ui.Call(product, "btnSave_Click", null, EventArgs.Empty);
            }

            // A carton of 12 in the unit conversion form, as its list adds it.
            picks = new Queue<string>(new[] { name, "کارتن " + _tag });
            using (var conversions = new FrmProductUnitConversionList(Factory))
            using (Dialogs.Answer(f =>
            {
                if (picks.Count > 0 && Pick(f, picks.Peek())) { picks.Dequeue(); return true; }
                if (f is not FrmProductUnitConversion conversion) return false;
                _ = ConvertAsync(conversion);
                return true;
            }))
                Ui.Wait((Task)Ui.Call(conversions, "AddNewEntityAsync")!);

            async Task ConvertAsync(FrmProductUnitConversion conversion)
            {
                await (Task)Ui.Call(conversion, "BtnFindInventory_ClickAsync")!;
                await (Task)Ui.Call(conversion, "BtnFindUnit_ClickAsync")!;
                Ui.Field<TextBox>(conversion, "txtConversionRate").Text = "12";
                Ui.Call(conversion, "BtnSave_Click", null, EventArgs.Empty);
            }

            // The carton's sale price in the price list.
            using (var prices = new FrmProductPriceList(Factory))
            {
                prices.Show();
                var priceGrid = Ui.Field<DataGridView>(prices, "DataGridView");
                System.Data.DataRow row = null;
                Assert.True(Ui.PumpUntil(() => (row = (priceGrid.DataSource as System.Data.DataTable)?.Rows.Cast<System.Data.DataRow>()
                    .FirstOrDefault(r => (string)r["ProductName"] == name && (long)r["PriceTypeId"] == priceTypeId && r["conversionId"] != DBNull.Value)) != null), "price rows not loaded");
                // The base unit's price typed in its cell gives the carton its price at the conversion rate.
                priceGrid.CurrentCell = priceGrid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ProductName"].Value == name
                    && (long)r.Cells["PriceTypeId"].Value == priceTypeId && r.Cells["conversionId"].Value == DBNull.Value).Cells["PriceTypeConversion"];
                Assert.True(priceGrid.BeginEdit(true), "price cell not editable");
                priceGrid.EditingControl.Text = "500";
                Assert.True(priceGrid.EndEdit(), "price not taken");
                Assert.Equal(6_000m, Convert.ToDecimal(row["PriceTypeConversion"]));
                row["PriceTypeConversion"] = 1_200_000m;
                row["IsActive"] = true;
                using (Dialogs.Answer())
                    Ui.Wait((Task)Ui.Call(prices, "SaveAsync")!);
            }

            // Listed; reopened from the list and renamed.
            Ui.Wait((Task)Ui.Call(list, "FillDataGridView", null, CancellationToken.None)!);
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == name).Cells["Code"];
            Ui.Call(list, "OpenProductFormOrEdit");
            var edit = Ui.Descendants(host).OfType<FrmProduct>().Single();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(edit, "txtUnit").Text == "عدد " + _tag), "product form did not load");
            Ui.Field<TextBox>(edit, "txtName").Text = name + " پرچرب";
            using (Dialogs.Answer())
                Ui.Wait((Task)Ui.Call(edit, "SaveAsync")!);
        });

        long productId;
        using (var read = _app.CreateDbContext())
        {
            var product = read.Products.Include(p => p.FloatAccount).Single(p => p.Code == "P" + _tag);
            productId = product.Id;
            Assert.Equal(name + " پرچرب", product.Name);
            Assert.Equal((long)AppEnums.ProductType.Goods, product.ProductTypeId);
            Assert.Equal("عدد " + _tag, read.Units.Find(product.UnitId).Name);
            Assert.Equal("کارتن " + _tag, read.Units.Find(product.DefaultUnitId).Name);
            Assert.Equal("03041", read.FloatAccountTypes.Find(product.FloatAccountTypeId).Code);
            Assert.StartsWith("03041-", product.FloatAccount.Code);
            var conversion = read.ProductUnitConversions.Single(c => c.ProductId == product.Id);
            Assert.Equal(12m, conversion.ConversionRate);
            Assert.Equal(1_200_000m, read.ProductPrices.Single(p => p.ProductId == product.Id && p.UnitId == conversion.UnitId).Price);
            // Its conversion and price go first, so that the product itself can be deleted.
            read.ProductPrices.RemoveRange(read.ProductPrices.Where(p => p.ProductId == product.Id));
            read.ProductUnitConversions.Remove(conversion);
            read.SaveChanges();
        }

        // Deleted from the list after confirmation.
        Ui.Run(() =>
        {
            using var list = new FrmProdutcList(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (long)r.Cells["Id"].Value == productId)), "product not listed");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (long)r.Cells["Id"].Value == productId).Cells["Code"];
            using (Dialogs.Answer())
                Ui.Wait((Task)Ui.Call(list, "DeleteRecordAsync")!);
        });
        using var check = _app.CreateDbContext();
        Assert.False(check.Products.Any(p => p.Id == productId));
    }

    [Fact] // job: a tax group is picked by its name in the product form's tax group selector
    public void Product_form_picks_a_tax_group_by_its_name()
    {
        var taxGroup = "مالیات " + _tag;
        using (var db = _app.CreateDbContext())
        {
            db.TaxGroups.Add(AppFixture.Filled(new TaxGroups { Code = "T" + _tag, Name = taxGroup, TaxRate = 10m }));
            db.SaveChanges();
        }
        Ui.Run(() =>
        {
            using var form = FormFactory.CreateProductForm(new Products(), true);
            form.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0), "product form did not load");
            using (Dialogs.Answer(f =>
            {
                // The selector, once loaded: a group not listed by its name closes it.
                if (!f.GetType().Name.StartsWith("FrmSelector") || !Ui.Field<DataGridView>(f, "dgvItems").Enabled) return false;
                if (!Pick(f, taxGroup)) f.Close();
                return true;
            }))
            {
                Ui.Field<Button>(form, "btnTaxGroup").PerformClick();
                Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtTaxGroup").Text == taxGroup), "tax group not listed by its name");
            }
        });
    }

    [Fact] // job: a search that starts while the tax group selector is loading its next page lists only the groups it finds
    public void Tax_group_search_started_while_the_next_page_loads_lists_only_what_it_finds()
    {
        using (var db = _app.CreateDbContext())
        {
            for (var i = 0; i < 60; i++)
                db.TaxGroups.Add(AppFixture.Filled(new TaxGroups { Code = "P" + i + _tag, Name = "گروه " + _tag + " " + i.ToString("D2"), TaxRate = 9m }));
            db.SaveChanges();
        }
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            // An error box of the selector (MessageBox.Show) is recorded and closed.
            using var answer = Dialogs.Answer(f =>
            {
                if (f.GetType().Name != "MessageBoxForm") return false;
                boxes.Add(f.Text + ": " + Ui.Field<string>(f, "msgbox_text"));
                f.Close();
                return true;
            }, boxes);
            using var form = FormFactory.CreateProductForm(new Products(), true);
            form.Show();
            Assert.True(Ui.PumpUntil(() => Ui.Field<TextBox>(form, "txtCode").Text.Length > 0), "product form did not load");
            Ui.Field<Button>(form, "btnTaxGroup").PerformClick();
            Form selector = null;
            DataGridView grid = null;
            Assert.True(Ui.PumpUntil(() => (selector = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.StartsWith("FrmSelector"))) != null
                && (grid = Ui.Field<DataGridView>(selector, "dgvItems")).Enabled && grid.Rows.Count == 50), "first page not listed");

            // Scrolled to the end and wheeled on, the selector asks for its next page; the search box's pause timer fires while it loads.
            var scrolled = false;
            grid.Scroll += (_, _) => scrolled = true;
            grid.FirstDisplayedScrollingRowIndex = grid.Rows.Count - 1;
            Ui.Call(grid, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
            Assert.True(scrolled, "not scrolled");
            Ui.Field<TextBox>(selector, "txtSearch").Text = "گروه " + _tag + " 07";
            Ui.Call(selector, "SearchTimer_Tick", null, EventArgs.Empty);
            Assert.True(Ui.PumpUntil(() => grid.Enabled && grid.Rows.Count == 1 && Pick(selector, "گروه " + _tag + " 07")), "search did not list only the group found: " + grid.Rows.Count + " rows " + string.Join(" | ", boxes));
        });
        Assert.Empty(boxes);
    }

    [Fact] // job: the product list searches by group, exports to Excel and adds an attribute to the selected product
    public void Product_list_searches_exports_and_adds_an_attribute()
    {
        long productId;
        using (var db = _app.CreateDbContext())
        {
            var unit = new Units { Code = "L" + _tag, Name = "لیتر " + _tag, IsActive = true };
            var type = new FloatAccountTypes { CompanyId = 1, Code = "L" + _tag, Name = "کالا " + _tag, IsActive = true };
            var category = new ProductCategories { CompanyId = 1, BranchId = 1, Name = "لبنیات " + _tag, IsActive = true };
            var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "L" + _tag, Name = "ماست " + _tag, Unit = unit, DefaultUnit = unit, ProductCategory = category, IsActive = true };
            db.AddRange(product, new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "M" + _tag, Name = "نان " + _tag, Unit = unit, DefaultUnit = unit, IsActive = true });
            Save(db);
            productId = product.Id;
        }

        string exported = null;
        Ui.Run(() =>
        {
            using var list = new FrmProdutcList(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null), "product list did not load");

            // Typed in the search box: the products of the group.
            Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "bottomToolbar").TxtLiveSearch.Text = "لبنیات " + _tag;
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1 && (long)grid.Rows[0].Cells["Id"].Value == productId), "search did not filter by group");

            // Excel: the save dialog is saved under its suggested name.
            using (Dialogs.Answer(f =>
            {
                if (f.GetType().Name != "DialogForm" || f.AcceptButton == null) return false;
                f.AcceptButton.PerformClick();
                return true;
            }))
                Ui.Call(list, "ExportToExcel");
            exported = Directory.GetFiles(Environment.CurrentDirectory, "*فهرست کالا*.xlsx").OrderByDescending(File.GetLastWriteTime).FirstOrDefault();

            // An attribute of the selected product.
            grid.CurrentCell = grid.Rows[0].Cells["Code"];
            using (Dialogs.Answer(f =>
            {
                if (f is not FrmProductAttributes attribute) return false;
                Ui.Field<TextBox>(attribute, "txtName").Text = "چربی";
                Ui.Field<TextBox>(attribute, "txtValue").Text = "۲.۵٪";
                Ui.Call(attribute, "BtnSave_Click", null, EventArgs.Empty);
                return true;
            }))
                Ui.Wait((Task)Ui.Call(list, "AddAttributeAsync")!);
        });

        Assert.NotNull(exported);
        using (var wb = new ClosedXML.Excel.XLWorkbook(exported))
        {
            var cells = wb.Worksheet(1).CellsUsed().Select(c => c.GetString()).ToList();
            Assert.Contains("ماست " + _tag, cells);
            Assert.DoesNotContain("نان " + _tag, cells);
        }
        File.Delete(exported);
        using var read = _app.CreateDbContext();
        Assert.Equal("۲.۵٪", read.ProductAttributes.Single(a => a.ProductId == productId && a.Name == "چربی").Value);
    }

    [Fact] // job: the product list sorts by name on a header click, Persian-digit numbers by their value
    public void Product_list_sorts_names_with_persian_digits_by_value()
    {
        using (var db = _app.CreateDbContext())
        {
            var unit = new Units { Code = "N" + _tag, Name = "عدد " + _tag, IsActive = true };
            var type = new FloatAccountTypes { CompanyId = 1, Code = "N" + _tag, Name = "کالا " + _tag, IsActive = true };
            var category = new ProductCategories { CompanyId = 1, BranchId = 1, Name = "گروه " + _tag, IsActive = true };
            db.AddRange(new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "N1" + _tag, Name = "کالا ۱۰", Unit = unit, DefaultUnit = unit, ProductCategory = category, IsActive = true },
                        new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "N2" + _tag, Name = "کالا ۲", Unit = unit, DefaultUnit = unit, ProductCategory = category, IsActive = true });
            Save(db);
        }

        Ui.Run(() =>
        {
            using var list = new FrmProdutcList(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.DataSource != null), "product list did not load");
            Ui.Field<Belvivex.App.Controls.BaseToolbar>(list, "bottomToolbar").TxtLiveSearch.Text = "گروه " + _tag;
            Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 2), "search did not filter by group");

            // A click on the name column's header.
            var name = grid.Columns["Name"];
            var header = grid.GetCellDisplayRectangle(name.Index, -1, false);
            Ui.Call(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(name.Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0)));
            Assert.Equal(new[] { "کالا ۲", "کالا ۱۰" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Name"].Value));
        });
    }

    [Fact] // job: the product profile shows the product with its stock, and its sale invoice lines; the product list refuses to delete it
    public void Product_profile_shows_stock_and_sale_invoice_lines()
    {
        long productId, warehouseId;
        var date = Session.Current.FiscalYearStartDate.AddDays(10);
        using (var db = _app.CreateDbContext())
        {
            var unit = new Units { Code = "R" + _tag, Name = "بسته " + _tag, IsActive = true };
            var type = new FloatAccountTypes { CompanyId = 1, Code = "R" + _tag, Name = "کالا " + _tag, IsActive = true };
            var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "R" + _tag, Name = "پنیر " + _tag, Unit = unit, DefaultUnit = unit, IsActive = true };
            var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "R" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
            var customer = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "C" + _tag, Name = "مشتری " + _tag, IsActive = true };
            var receipt = new StockDocs { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, Warehouse = warehouse, DocNo = "S" + _tag, DocDate = date, StockFlowTypeId = (long)AppEnums.StockFlowType.IN, StockOpTypeId = (long)AppEnums.StockOpType.Purchase };
            receipt.StockDocDetails.Add(new StockDocDetails { CompanyId = 1, BranchId = 1, FiscalYearId = receipt.FiscalYearId, Product = product, Unit = unit, MainUnit = unit, Quantity = 40, CalculatedQuantity = 40, IsInput = true, InputQuantity = 40, CalculatedInputQuantity = 40, InputConversionRate = 1 });
            var sale = new Invoices { CompanyId = 1, BranchId = 1, FiscalYearId = Session.Current.FiscalYearId, Warehouse = warehouse, PersonFloatAccount = customer, InvoiceTypeId = (long)AppEnums.InvoiceType.Sale, DocNo = "I" + _tag, DocDate = date, InsertedBy = _app.AdminId };
            sale.InvoiceDetails.Add(new InvoiceDetails { CompanyId = 1, BranchId = 1, FiscalYearId = sale.FiscalYearId, Product = product, Unit = unit, MainUnit = unit, Quantity = 3, CalculatedQuantity = 3, UnitPrice = 90_000, FinalAmount = 270_000 });
            db.AddRange(receipt, sale);
            Save(db);
            (productId, warehouseId) = (product.Id, warehouse.Id);
        }

        DataTable profile = null;
        List<object> sales = null;
        var boxes = new List<string>();
        Ui.Run(() =>
        {
            // As the product list's profile button opens it.
            using var form = new Belvivex.App.Forms.Reports.Prd.FrmPrdProfileReport(Factory, productId);
            form.Show();
            var profileGrid = Ui.Field<DataGridView>(form, "dgvProfile");
            Assert.True(Ui.PumpUntil(() => profileGrid.DataSource is DataTable), "profile not loaded");
            profile = (DataTable)profileGrid.DataSource;
            // The sale lines report, the product's warehouse picked and Refresh pressed.
            Ui.Call(form, "BtnReport3_Click", null, EventArgs.Empty);
            var toolbar = Ui.Field<Belvivex.App.Controls.BaseToolbar>(form, "baseToolbar");
            toolbar.CmbSelectType3.SelectedItem = toolbar.CmbSelectType3.Items.Cast<WarehouseDto>().Single(w => w.Id == warehouseId);
            Ui.Call(toolbar, "BtnRefresh_Click", null, EventArgs.Empty);
            var salesGrid = Ui.Field<DataGridView>(form, "dgvReport3");
            Assert.True(Ui.PumpUntil(() => salesGrid.Visible && salesGrid.Rows.Count > 0), "sale lines not listed");
            sales = ((System.Collections.IEnumerable)salesGrid.DataSource).Cast<object>().ToList();

            // Delete in the product list: confirmed, then refused by the list's check.
            using var list = new FrmProdutcList(Factory, _app.Services.GetRequiredService<ICustomFieldsService>());
            list.Show();
            var grid = Ui.Field<DataGridView>(list, "dataGridView");
            Assert.True(Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (long)r.Cells["Id"].Value == productId)), "product not listed");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (long)r.Cells["Id"].Value == productId).Cells["Code"];
            using (Dialogs.Answer(boxes: boxes))
                Ui.Wait((Task)Ui.Call(list, "DeleteRecordAsync")!);
        });

        var facts = profile.Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => (string)r[1]);
        Assert.Equal("پنیر " + _tag, facts["نام کالا"]);
        Assert.Equal("40 بسته " + _tag, facts["موجودی انبار " + _tag]);
        var line = Assert.Single(sales);
        Assert.Equal(3m, line.GetType().GetProperty("مقدار")!.GetValue(line));
        Assert.Equal("مشتری " + _tag, line.GetType().GetProperty("طرف_حساب")!.GetValue(line));
        Assert.Equal(2, boxes.Count);
        using var read = _app.CreateDbContext();
        Assert.True(read.Products.Any(p => p.Id == productId));
    }

    [Fact] // job: the product's sellers and buyers report lists its invoice lines in the session's company and branch, the branch not numbered as the company
    public void Sellers_and_buyers_report_lists_the_lines_of_the_session_branch()
    {
        long productId, branchId = Session.Current.BranchId;
        using (var db = _app.CreateDbContext())
        {
            var branch = AppFixture.Filled(new Branches { CompanyId = 1, Code = "B" + _tag, Name = "شعبه " + _tag, IsActive = true });
            var unit = new Units { Code = "B" + _tag, Name = "بسته " + _tag, IsActive = true };
            var type = new FloatAccountTypes { CompanyId = 1, Code = "B" + _tag, Name = "کالا " + _tag, IsActive = true };
            var product = new Products { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "B" + _tag, Name = "پنیر " + _tag, Unit = unit, DefaultUnit = unit, IsActive = true };
            var warehouse = new Warehouses { CompanyId = 1, BranchId = 1, Code = "B" + _tag, Name = "انبار " + _tag, IsActive = true, InsertedBy = _app.AdminId };
            var customer = new FloatAccounts { CompanyId = 1, BranchId = 1, FloatAccountType = type, Code = "C" + _tag, Name = "مشتری " + _tag, IsActive = true };
            var back = new Invoices { CompanyId = 1, Branch = branch, FiscalYearId = Session.Current.FiscalYearId, Warehouse = warehouse, PersonFloatAccount = customer, InvoiceTypeId = (long)AppEnums.InvoiceType.SaleReturn, DocNo = "B" + _tag, DocDate = Session.Current.FiscalYearStartDate.AddDays(10), InsertedBy = _app.AdminId };
            back.InvoiceDetails.Add(new InvoiceDetails { CompanyId = 1, Branch = branch, FiscalYearId = back.FiscalYearId, Product = product, Unit = unit, MainUnit = unit, Quantity = 2, CalculatedQuantity = 2, UnitPrice = 90_000, FinalAmount = 180_000 });
            db.Add(back);
            Save(db);
            productId = product.Id;
            Session.Current.BranchId = branch.Id; // the user works in this branch of company 1
        }

        var boxes = new List<string>();
        try
        {
            Ui.Run(() =>
            {
                using var answer = Dialogs.Answer(boxes: boxes);
                // The report opens on the sale return type.
                using var form = new Belvivex.App.Forms.Reports.Prd.FrmPrdSellersBuyers(Factory, productId);
                form.Show();
                var grid = Ui.Field<DataGridView>(form, "DgvMain");
                Assert.True(Ui.PumpUntil(() => grid.Rows.Count == 1), "invoice line not listed " + string.Join(" | ", boxes));
                Assert.Equal("مشتری " + _tag, grid.Rows[0].Cells["PersonName"].Value);
            });
        }
        finally
        {
            Session.Current.BranchId = branchId;
        }
    }

    /// <summary>Picks the row shown as <paramref name="display"/> in a selector dialog once it has loaded.</summary>
    private static bool Pick(Form form, string display)
    {
        if (!form.GetType().Name.StartsWith("FrmSelector")) return false;
        var grid = Ui.Field<DataGridView>(form, "dgvItems");
        var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is { } item && (string)item.GetType().GetProperty("Display")!.GetValue(item) == display);
        if (row == null) return false;
        grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        Ui.Call(form, "SelectCurrentItem");
        return true;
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
    /// Answers open message boxes with Yes/OK (noting each as "icon: text" in boxes) and lets a handler
    /// fill in other modal dialogs while the UI thread pumps (timer ticks run inside modal loops and Ui.PumpUntil).
    /// </summary>
    internal static class Dialogs
    {
        public static IDisposable Answer(Func<Form, bool> handler = null, List<string> boxes = null)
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
                        boxes?.Add(Ui.Field<MessageBoxIcon>(form, "_icon") + ": " + Ui.Field<string>(form, "_message"));
                        form.DialogResult = (form.AcceptButton as IButtonControl)?.DialogResult ?? DialogResult.Yes;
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
