using System.ComponentModel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// تعریف شخص: a customer or supplier with its category, account type, place (province, county,
    /// city), address and contact numbers, and its references. The rules are those of the
    /// person form's own code: a name is required, province and county are required, a new person
    /// needs an account type, a named reference needs a phone number and a study result, and
    /// every mobile, phone, fax and reference number is stored in E.164 after the libphonenumber
    /// check (an invalid number stops the save). A new person gets its float account of the
    /// chosen type (coded as the float account service codes them), which is how invoices,
    /// cheques and documents reach the person. A saved person opens its references check
    /// (FrmPersonValidation) and its float accounts (FrmPersonFloatAccounts) from here.
    /// </summary>
    public partial class FrmPerson : BaseForm
    {
        /// <summary>Stored when no national code is typed (the column is required).</summary>
        private const string NoNationalCode = "-";

        private readonly IDbContextFactory<DBContext> _personFactory;
        private readonly ICustomFieldsService _personCustomFields;
        private readonly long _personId;
        private readonly bool _personIsNew;
        private readonly bool _personIsReadOnly;
        private readonly BindingList<PersonReferences> _personReferences = new();

        private TextBox _txtCode, _txtName, _txtNationalCode, _txtEconomicCode, _txtMobile, _txtPhone, _txtFax, _txtEmail, _txtAddress, _txtPostalCode, _txtDescription;
        private ComboBox _cmbAccountType, _cmbCategory, _cmbProvince, _cmbCounty, _cmbCity;
        private CheckBox _chkActive;
        private DataGridView _dgvReferences;
        private Button _btnSave, _btnCancel;

        public FrmPerson(long personId, IDbContextFactory<DBContext> dbContextFactory, ICustomFieldsService customFieldsService, bool isNew = false, bool isReadOnly = false)
        {
            _personFactory = dbContextFactory;
            _personCustomFields = customFieldsService;
            _personId = personId;
            _personIsNew = isNew;
            _personIsReadOnly = isReadOnly;
            InitializePersonLayout();
            Text = _personIsNew ? Pub.PersonNewForm : Pub.PersonEditForm;
            this.RunWithHiddenLoading(LoadPersonFormAsync);
        }

        /// <summary>The id of the saved person (0 until a new person is saved).</summary>
        public long SavedPersonId { get; private set; }

        private async Task LoadPersonFormAsync()
        {
            try
            {
                await using var db = await _personFactory.CreateDbContextAsync();
                var companyId = Session.Current.CompanyId;
                Bind(_cmbAccountType, await db.FloatAccountTypes.AsNoTracking().Where(t => t.IsActive).OrderBy(t => t.SortIndex).Select(t => new { t.Id, t.Name }).ToListAsync());
                Bind(_cmbCategory, await db.PersonCategories.AsNoTracking().OrderBy(c => c.FullName ?? c.Name).Select(c => new { c.Id, Name = c.FullName ?? c.Name }).ToListAsync());
                Bind(_cmbProvince, await db.Provinces.AsNoTracking().Where(p => p.IsActive).OrderBy(p => p.Name).Select(p => new { p.Id, p.Name }).ToListAsync());

                var person = _personIsNew ? null : await db.Persons.AsNoTracking().Include(p => p.PersonReferences).FirstOrDefaultAsync(p => p.Id == _personId);
                if (person == null)
                {
                    // A new person gets the next numeric code (the largest numeric code plus one).
                    var codes = await db.Persons.AsNoTracking().Select(p => p.Code).ToListAsync();
                    var next = codes.Select(c => long.TryParse(c, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                    _txtCode.Text = next.ToString();
                    _chkActive.Checked = true;
                    return;
                }

                _txtCode.Text = person.Code;
                _txtName.Text = person.Name;
                _txtNationalCode.Text = person.NationalCode == NoNationalCode ? "" : person.NationalCode;
                _txtEconomicCode.Text = person.EconomicCode;
                _txtMobile.Text = person.MobileNumber;
                _txtPhone.Text = person.PhoneNumber;
                _txtFax.Text = person.FaxNumber;
                _txtEmail.Text = person.Email;
                _txtAddress.Text = person.Address;
                _txtPostalCode.Text = person.PostalCode;
                _txtDescription.Text = person.Description;
                _chkActive.Checked = person.IsActive;
                _cmbAccountType.SelectedValue = person.FloatAccountTypeId;
                if (person.PersonCategoryId.HasValue) _cmbCategory.SelectedValue = person.PersonCategoryId.Value;
                if (person.ProvinceId.HasValue)
                {
                    _cmbProvince.SelectedValue = person.ProvinceId.Value;
                    await LoadCountiesAsync();
                }
                if (person.CountyId.HasValue)
                {
                    _cmbCounty.SelectedValue = person.CountyId.Value;
                    await LoadCitiesAsync();
                }
                if (person.CityId.HasValue) _cmbCity.SelectedValue = person.CityId.Value;
                foreach (var reference in person.PersonReferences.OrderBy(r => r.SortIndex))
                    _personReferences.Add(reference);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Pub.Critical, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                if (_personIsReadOnly)
                {
                    FormHelper.SetControlReadOnlyOrDisabled(this);
                    _btnCancel.Enabled = true;
                }
            }
        }

        private static void Bind(ComboBox combo, object items)
        {
            combo.DataSource = null;
            combo.DisplayMember = "Name";
            combo.ValueMember = "Id";
            combo.DataSource = items;
            combo.SelectedIndex = -1;
        }

        private static long SelectedId(ComboBox combo) => combo.SelectedValue is long id ? id : 0;

        private async Task LoadCountiesAsync()
        {
            var provinceId = SelectedId(_cmbProvince);
            await using var db = await _personFactory.CreateDbContextAsync();
            Bind(_cmbCounty, await db.Counties.AsNoTracking().Where(c => c.ProvinceId == provinceId && c.IsActive).OrderBy(c => c.Name).Select(c => new { c.Id, c.Name }).ToListAsync());
            Bind(_cmbCity, new List<object>());
        }

        private async Task LoadCitiesAsync()
        {
            var countyId = SelectedId(_cmbCounty);
            await using var db = await _personFactory.CreateDbContextAsync();
            Bind(_cmbCity, await db.Cities.AsNoTracking().Where(c => c.CountyId == countyId && c.IsActive).OrderBy(c => c.Name).Select(c => new { c.Id, c.Name }).ToListAsync());
        }

        /// <summary>The first failing rule shows its message and stops the save.</summary>
        private bool ValidatePerson()
        {
            if (string.IsNullOrWhiteSpace(_txtName.Text))
                return Refuse(Pub.FrmPerson_EnterFullName, _txtName);
            if (SelectedId(_cmbProvince) == 0 || SelectedId(_cmbCounty) == 0)
                return Refuse(Pub.FrmPerson_ProvincesAndCities, _cmbProvince);
            if (_personIsNew && SelectedId(_cmbAccountType) == 0)
                return Refuse(Pub.FrmPerson_SelectAccountTypeText, _cmbAccountType);
            if (_personReferences.Any(r => !string.IsNullOrWhiteSpace(r.Name) && (string.IsNullOrWhiteSpace(r.PhoneNumber) || string.IsNullOrWhiteSpace(r.StudyResult))))
                return Refuse(Pub.FrmPerson_AllReferenceMustIncludeNameStudyResultPhone, _dgvReferences);
            return true;
        }

        private static bool Refuse(string message, Control focus)
        {
            CustomMessageBox.Show(message, Pub.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            focus.Focus();
            return false;
        }

        /// <summary>
        /// Blank numbers stay blank; any other number must pass the libphonenumber check and is
        /// stored in E.164 (0912… becomes +98912…). Returns false at the first invalid number.
        /// </summary>
        private bool TryNormalizeNumbers(out string mobile, out string phone, out string fax)
        {
            mobile = phone = fax = null;
            if (!Normalize(_txtMobile, Pub.FrmPerson_InvalidMobileNumber, out mobile)) return false;
            if (!Normalize(_txtPhone, Pub.FrmPerson_InvalidPhoneNumber, out phone)) return false;
            if (!Normalize(_txtFax, Pub.FrmPerson_InvalidFaxNumber, out fax)) return false;
            foreach (var reference in _personReferences.Where(r => !string.IsNullOrWhiteSpace(r.PhoneNumber)))
            {
                if (!PhoneNumberHelper.TryNormalizeToE164(reference.PhoneNumber, out var normalized))
                    return Refuse($"{Pub.FrmPerson_InvalidPhoneNumber} `{reference.Name}`", _dgvReferences);
                reference.PhoneNumber = normalized;
            }
            return true;
        }

        private static bool Normalize(TextBox box, string invalidMessage, out string value)
        {
            value = null;
            if (string.IsNullOrWhiteSpace(box.Text)) return true;
            if (!PhoneNumberHelper.TryNormalizeToE164(box.Text, out var normalized))
                return Refuse(invalidMessage, box);
            value = normalized;
            return true;
        }

        private async Task SavePersonFormAsync()
        {
            _dgvReferences.EndEdit();
            if (!ValidatePerson() || !TryNormalizeNumbers(out var mobile, out var phone, out var fax))
                return;

            try
            {
                await using var db = await _personFactory.CreateDbContextAsync();
                var now = DateTimeHelper.GetServerDateTime(db);
                var userId = Session.Current.UserId;
                Persons person;
                if (_personIsNew)
                {
                    person = new Persons
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FloatAccountTypeId = SelectedId(_cmbAccountType),
                        DocDate = now,
                        InsertedBy = userId,
                        InsertServerDateTime = now,
                        UpdateVersion = 1
                    };
                    db.Persons.Add(person);
                }
                else
                {
                    person = await db.Persons.Include(p => p.PersonReferences).FirstAsync(p => p.Id == _personId);
                    person.UpdatedBy = userId;
                    person.UpdateServerDateTime = now;
                    person.UpdateVersion += 1;
                    if (SelectedId(_cmbAccountType) > 0) person.FloatAccountTypeId = SelectedId(_cmbAccountType);
                }

                person.Code = _txtCode.Text.Trim();
                person.Name = _txtName.Text.Trim();
                person.NationalCode = string.IsNullOrWhiteSpace(_txtNationalCode.Text) ? NoNationalCode : _txtNationalCode.Text.Trim();
                person.EconomicCode = _txtEconomicCode.Text.Trim();
                person.MobileNumber = mobile;
                person.PhoneNumber = phone;
                person.FaxNumber = fax;
                person.Email = _txtEmail.Text.Trim();
                person.Address = _txtAddress.Text.Trim();
                person.PostalCode = _txtPostalCode.Text.Trim();
                person.Description = _txtDescription.Text?.Trim();
                person.IsActive = _chkActive.Checked;
                person.PersonCategoryId = SelectedId(_cmbCategory) > 0 ? SelectedId(_cmbCategory) : null;
                person.ProvinceId = SelectedId(_cmbProvince);
                person.CountyId = SelectedId(_cmbCounty);
                person.CityId = SelectedId(_cmbCity) > 0 ? SelectedId(_cmbCity) : null;

                // References: rows removed from the grid are deleted, the others added or updated.
                var kept = _personReferences.Where(r => r.Id > 0).Select(r => r.Id).ToHashSet();
                foreach (var removed in person.PersonReferences.Where(r => !kept.Contains(r.Id)).ToList())
                    db.PersonReferences.Remove(removed);
                long sortIndex = 1;
                foreach (var row in _personReferences.Where(r => !string.IsNullOrWhiteSpace(r.Name)))
                {
                    var reference = row.Id > 0 ? person.PersonReferences.First(r => r.Id == row.Id) : new PersonReferences { InsertedBy = userId, InsertServerDateTime = now };
                    reference.Name = row.Name;
                    reference.PhoneNumber = row.PhoneNumber;
                    reference.WorkInfo = row.WorkInfo;
                    reference.StudyResult = row.StudyResult;
                    reference.SortIndex = sortIndex++;
                    if (row.Id == 0) person.PersonReferences.Add(reference);
                }

                // A new person's account: the float account of the chosen type, named as the
                // person, with the next code of that type (type code - sequence).
                if (_personIsNew)
                {
                    var accountCode = await new FloatAccountService(_personFactory).GenerateFloatAccountCodeAsync(person.FloatAccountTypeId);
                    db.FloatAccounts.Add(new FloatAccounts
                    {
                        CompanyId = person.CompanyId,
                        BranchId = person.BranchId,
                        FloatAccountTypeId = person.FloatAccountTypeId,
                        Person = person,
                        Code = accountCode,
                        Name = person.Name,
                        IsActive = true,
                        InsertedBy = userId,
                        InsertServerDateTime = now
                    });
                }

                FillNullTexts(db);
                await db.SaveChangesAsync();
                SavedPersonId = person.Id;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (DbUpdateException ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در ذخیره شخص (کد تکراری یا اطلاعات وابسته): " + (ex.InnerException?.Message ?? ex.Message), Pub.Critical, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// New rows get empty text instead of null in their text columns: the tables the login's
        /// schema step creates declare the model's text columns NOT NULL.
        /// </summary>
        private static void FillNullTexts(DBContext db)
        {
            foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
                foreach (var property in entry.Entity.GetType().GetProperties())
                    if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(entry.Entity) == null)
                        property.SetValue(entry.Entity, string.Empty);
        }

        private void InitializePersonLayout()
        {
            SuspendLayout();
            var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 4, AutoSize = true, RightToLeft = RightToLeft.Yes, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            TextBox Text(string name) => new TextBox { Name = name, Dock = DockStyle.Fill };
            ComboBox Combo(string name) => new ComboBox { Name = name, Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            void Add(string caption, Control control)
            {
                table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(3, 7, 3, 3) });
                table.Controls.Add(control);
            }

            Add("کد", _txtCode = Text("txtCode"));
            Add("نام و نام خانوادگی", _txtName = Text("txtName"));
            Add("نوع حساب", _cmbAccountType = Combo("cmbAccountType"));
            Add("گروه شخص", _cmbCategory = Combo("cmbCategory"));
            Add("کد ملی", _txtNationalCode = Text("txtNationalCode"));
            Add("کد اقتصادی", _txtEconomicCode = Text("txtEconomicCode"));
            Add("موبایل", _txtMobile = Text("txtMobileNumber"));
            Add("تلفن", _txtPhone = Text("txtPhoneNumber"));
            Add("فکس", _txtFax = Text("txtFaxNumber"));
            Add("ایمیل", _txtEmail = Text("txtEmail"));
            Add("استان", _cmbProvince = Combo("cmbProvince"));
            Add("شهرستان", _cmbCounty = Combo("cmbCounty"));
            Add("شهر", _cmbCity = Combo("cmbCity"));
            Add("کد پستی", _txtPostalCode = Text("txtPostalCode"));
            Add("آدرس", _txtAddress = Text("txtAddress"));
            Add("توضیحات", _txtDescription = Text("txtDescription"));
            Add("", _chkActive = new CheckBox { Name = "chkIsActive", Text = "فعال", AutoSize = true });

            _cmbProvince.SelectionChangeCommitted += (s, e) => EventHandlerExtensions.RunSafe(LoadCountiesAsync);
            _cmbCounty.SelectionChangeCommitted += (s, e) => EventHandlerExtensions.RunSafe(LoadCitiesAsync);

            _dgvReferences = new DataGridView { Name = "dGVReference", Dock = DockStyle.Fill, AutoGenerateColumns = false, RightToLeft = RightToLeft.Yes, AllowUserToAddRows = true, AllowUserToDeleteRows = true };
            _dgvReferences.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(PersonReferences.Name), DataPropertyName = nameof(PersonReferences.Name), HeaderText = Pub.FrmPerson_ColReferenceName, Width = 160 });
            _dgvReferences.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(PersonReferences.PhoneNumber), DataPropertyName = nameof(PersonReferences.PhoneNumber), HeaderText = Pub.FrmPerson_ColReferencePhone, Width = 140 });
            _dgvReferences.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(PersonReferences.WorkInfo), DataPropertyName = nameof(PersonReferences.WorkInfo), HeaderText = "شغل", Width = 140 });
            _dgvReferences.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(PersonReferences.StudyResult), DataPropertyName = nameof(PersonReferences.StudyResult), HeaderText = Pub.FrmPerson_ColReferenceStudyResult, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _dgvReferences.DataSource = _personReferences;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 42, FlowDirection = FlowDirection.RightToLeft, RightToLeft = RightToLeft.No };
            _btnSave = new Button { Name = "btnSave", Text = "ذخیره", Size = new Size(100, 32) };
            _btnCancel = new Button { Name = "btnCancel", Text = "انصراف", Size = new Size(100, 32) };
            _btnSave.Click += (s, e) => EventHandlerExtensions.RunSafe(SavePersonFormAsync);
            _btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            _btnSave.Visible = !_personIsReadOnly;
            // A saved person's references check and float accounts open from here.
            var btnReferences = new Button { Name = "btnPersonValidation", Text = "بررسی معرفین", Size = new Size(110, 32), Enabled = !_personIsNew && _personId > 0 };
            var btnAccounts = new Button { Name = "btnPersonFloatAccounts", Text = "حساب‌های شخص", Size = new Size(110, 32), Enabled = !_personIsNew && _personId > 0 };
            btnReferences.Click += (s, e) => new Reports.Prs.FrmPersonValidation(_personId, _personFactory).Show(this);
            btnAccounts.Click += (s, e) => new FrmPersonFloatAccounts(_personId, _personFactory).Show(this);
            buttons.Controls.Add(_btnSave);
            buttons.Controls.Add(_btnCancel);
            buttons.Controls.Add(btnReferences);
            buttons.Controls.Add(btnAccounts);

            Controls.Add(_dgvReferences);
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new Size(760, 640);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmPerson";
            ResumeLayout(false);
        }
    }
}
