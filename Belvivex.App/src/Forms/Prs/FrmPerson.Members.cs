/*
 * Builds the person form in code, shows one person (loaded or new) on it, and saves it with its
 * references, its float account and its picture. InitializeComponent creates the controls and
 * wires the toolbar, the buttons and the combos. Async handlers go through
 * EventHandlerExtensions.RunSafe. BindingToManager fills the float account type list, creates a
 * new person when needed and copies the record into the boxes and the id fields. The combos'
 * SelectionChangeCommitted handlers then keep those id fields current. SaveAsync copies everything
 * back, checks it and writes the person, its float account and its references in one
 * SaveChangesAsync, then stores the picture and closes with OK.
 */
using System.ComponentModel;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using static Belvivex.App.Dtos.Session;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Members FrmPerson.cs calls and no piece of the form defines: its controls, the binding of the
    /// person to them (BindingToManager), the references grid refresh, the save, the picture, the
    /// print and the update from the tax server.
    /// </summary>
    public partial class FrmPerson
    {
        private readonly BindingSource _BindingSource = new();

        /// <summary>The combo lists of a new person (or of an id that matches no person) start on their blank item.</summary>
        private bool _IsFormNewOrNull => _isNew || _PersonData == null;

        private BaseToolbar baseToolbar;
        private TableLayoutPanel tblFields;
        private TextBox txtCode, txtName, txtNationalCode, txtEconomicCode, txtRegistrationCode, txtMobileNumber, txtPhoneNumber, txtFaxNumber,
            txtEmail, txtPostalCode, txtAddress, txtDescription, txtBirthday, txtSortIndex, txtTaxPayerId, txtCreditLimit,
            txtBalance, txtSanadBalance, txtFactorBalance, txtCounterValue, txtServiceCommission, txtOtherCommission, txt1, txt2, txt3;
        /// <summary>
        /// Both masks take digits as 0000/00/00; maskDocDate is filled from DocDate through
        /// ToPersianDate.
        /// </summary>
        private MaskedTextBox maskDocDate, maskBirthday;
        private ComboBox cmbFloatAccountType, CmbPersonCategory, cmbIndividualOrLegal, cmbTitle, cmbGenderOption, CmbMaritalStatus,
            cmbProvince, cmbCounty, cmbCity, cmbCreditControlType, cmbPriceGroupOption;
        private CheckBox cbIsActive;
        private DataGridView dGVReference;
        private Panel panel2, panel3, panel4;
        /// <summary>
        /// These are buttons used as captions. Each one goes with the box of the same digit:
        /// lbl1/txt1 sit in panel4, lbl2/txt2 in panel3, and lbl3/txt3 in panel2. All three panels
        /// start hidden.
        /// </summary>
        private Button lbl1, lbl2, lbl3;
        private PictureBox picPerson;
        private Button btnSelectImage, btnRemoveImage, btnPrint, btnReport, btnUpdateFromTax;
        private FlowLayoutPanel pnlButtons;

        /// <summary>
        /// tblFields has six columns: three pairs of a 110-pixel caption column and a 33% field
        /// column. Add puts a label and then its control in the next two cells, so every three Add
        /// calls fill one row, and right-to-left layout starts that row at the right edge. The form
        /// adds the grid, fields, buttons panel and toolbar in that order. The toolbar is added
        /// last, so it docks first at the top, and the grid fills whatever space is left.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            baseToolbar = new BaseToolbar { Name = "baseToolbar", Dock = DockStyle.Top, RightToLeft = RightToLeft.Yes };
            tblFields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 6, RightToLeft = RightToLeft.Yes, Padding = new Padding(6) };
            for (var i = 0; i < 3; i++)
            {
                tblFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
                tblFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
            }

            TextBox Text(string name, bool readOnly = false) => new() { Name = name, Dock = DockStyle.Fill, ReadOnly = readOnly };
            ComboBox Combo(string name) => new() { Name = name, Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            MaskedTextBox Date(string name) => new() { Name = name, Dock = DockStyle.Fill, Mask = "0000/00/00" };
            void Add(string caption, Control control)
            {
                tblFields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(3, 7, 3, 3) });
                tblFields.Controls.Add(control);
            }

            Add("کد", txtCode = Text("txtCode"));
            Add("نام و نام خانوادگی", txtName = Text("txtName"));
            Add("تاریخ ثبت", maskDocDate = Date("maskDocDate"));
            Add("نوع حساب", cmbFloatAccountType = Combo("cmbFloatAccountType"));
            Add("گروه شخص", CmbPersonCategory = Combo("CmbPersonCategory"));
            Add("حقیقی / حقوقی", cmbIndividualOrLegal = Combo("cmbIndividualOrLegal"));
            Add("عنوان", cmbTitle = Combo("cmbTitle"));
            Add("جنسیت", cmbGenderOption = Combo("cmbGenderOption"));
            Add("وضعیت تأهل", CmbMaritalStatus = Combo("CmbMaritalStatus"));
            Add("کد ملی", txtNationalCode = Text("txtNationalCode"));
            Add("کد اقتصادی", txtEconomicCode = Text("txtEconomicCode"));
            Add("شماره ثبت", txtRegistrationCode = Text("txtRegistrationCode"));
            Add("شناسه مالیاتی", txtTaxPayerId = Text("txtTaxPayerId"));
            Add("تاریخ تولد", maskBirthday = Date("maskBirthday"));
            Add("سال تولد", txtBirthday = Text("txtBirthday", true));
            Add("موبایل", txtMobileNumber = Text("txtMobileNumber"));
            Add("تلفن", txtPhoneNumber = Text("txtPhoneNumber"));
            Add("فکس", txtFaxNumber = Text("txtFaxNumber"));
            Add("ایمیل", txtEmail = Text("txtEmail"));
            Add("استان", cmbProvince = Combo("cmbProvince"));
            Add("شهرستان", cmbCounty = Combo("cmbCounty"));
            Add("شهر", cmbCity = Combo("cmbCity"));
            Add("کد پستی", txtPostalCode = Text("txtPostalCode"));
            Add("آدرس", txtAddress = Text("txtAddress"));
            Add("سقف اعتبار", txtCreditLimit = Text("txtCreditLimit"));
            Add("کنترل اعتبار", cmbCreditControlType = Combo("cmbCreditControlType"));
            Add("گروه قیمت", cmbPriceGroupOption = Combo("cmbPriceGroupOption"));
            Add("ترتیب", txtSortIndex = Text("txtSortIndex"));
            Add("مانده", txtBalance = Text("txtBalance"));
            Add("مانده اسناد", txtSanadBalance = Text("txtSanadBalance"));
            Add("مانده فاکتورها", txtFactorBalance = Text("txtFactorBalance"));
            Add("ارزش معادل", txtCounterValue = Text("txtCounterValue"));
            Add("کارمزد خدمات", txtServiceCommission = Text("txtServiceCommission"));
            Add("سایر کارمزدها", txtOtherCommission = Text("txtOtherCommission"));
            Add("توضیحات", txtDescription = Text("txtDescription"));
            Add("", cbIsActive = new CheckBox { Name = "cbIsActive", Text = "فعال", AutoSize = true });

            // The three custom fields: a caption button and its box, each in its own panel.
            Panel Custom(string name, out Button caption, out TextBox box)
            {
                var panel = new Panel { Name = name, Height = 28, Dock = DockStyle.Fill, Visible = false };
                box = new TextBox { Dock = DockStyle.Fill };
                caption = new Button { Dock = DockStyle.Right, Width = 110, FlatStyle = FlatStyle.Flat, TabStop = false };
                panel.Controls.Add(box);
                panel.Controls.Add(caption);
                return panel;
            }
            Add("", panel4 = Custom("panel4", out lbl1, out txt1));
            Add("", panel3 = Custom("panel3", out lbl2, out txt2));
            Add("", panel2 = Custom("panel2", out lbl3, out txt3));

            dGVReference = new DataGridView { Name = "dGVReference", Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
            picPerson = new PictureBox { Name = "picPerson", Size = new Size(96, 96), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
            btnSelectImage = new Button { Name = "btnSelectImage", Text = "انتخاب تصویر", AutoSize = true };
            btnRemoveImage = new Button { Name = "btnRemoveImage", Text = "حذف تصویر", AutoSize = true };
            btnPrint = new Button { Name = "btnPrint", Text = "چاپ", AutoSize = true };
            btnReport = new Button { Name = "btnReport", Text = "گزارش شخص", AutoSize = true };
            btnUpdateFromTax = new Button { Name = "btnUpdateFromTax", Text = "به‌روزرسانی از سامانه مودیان", AutoSize = true };
            pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 104, FlowDirection = FlowDirection.RightToLeft };
            pnlButtons.Controls.AddRange(new Control[] { picPerson, btnSelectImage, btnRemoveImage, btnPrint, btnReport, btnUpdateFromTax });

            Controls.Add(dGVReference);
            Controls.Add(tblFields);
            Controls.Add(pnlButtons);
            Controls.Add(baseToolbar);
            ClientSize = new Size(1000, 720);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FrmPerson";

            baseToolbar.AddClicked += (s, e) => NewPerson();
            baseToolbar.EditClicked += (s, e) => EditPerson();
            baseToolbar.SaveClicked += (s, e) => EventHandlerExtensions.RunSafe(SaveAsync);
            baseToolbar.ExitClicked += (s, e) => ExitForm();
            btnSelectImage.Click += BtnSelectImage_Click;
            btnRemoveImage.Click += BtnRemoveImage_Click;
            btnPrint.Click += BtnPrint_Click;
            btnUpdateFromTax.Click += BtnUpdateFromTax_Click;
            btnReport.Click += (s, e) => OpenReport();
            cmbProvince.SelectionChangeCommitted += (s, e) => EventHandlerExtensions.RunSafe(ProvinceChangedAsync);
            cmbCounty.SelectionChangeCommitted += (s, e) => EventHandlerExtensions.RunSafe(CountyChangedAsync);
            cmbCity.SelectionChangeCommitted += (s, e) => _cityId = SelectedId(cmbCity);
            cmbGenderOption.SelectionChangeCommitted += (s, e) => _genderOptionId = SelectedId(cmbGenderOption);
            cmbCreditControlType.SelectionChangeCommitted += (s, e) => _prmValueId = SelectedId(cmbCreditControlType);
            cmbFloatAccountType.SelectionChangeCommitted += (s, e) => _floatAccountTypeId = SelectedId(cmbFloatAccountType);
        }

        /// <summary>
        /// Returns 0 for no selection, for a blank item and for any value that is not a long. The
        /// callers use 0 to mean "none", for example SaveAsync turns 0 into null.
        /// </summary>
        private static long SelectedId(ComboBox combo) => combo.SelectedValue is long id ? id : 0;

        /// <summary>A picked province lists its counties; the county and city picked before are cleared.</summary>
        private async Task ProvinceChangedAsync()
        {
            _provinceId = SelectedId(cmbProvince);
            // The county and city are cleared before the county list reloads. Otherwise a save
            // made before a new county is picked would keep a county of the old province.
            _countyId = 0;
            _cityId = 0;
            await LoadCountyOptionAsync(_provinceId);
        }

        /// <summary>
        /// This does the same one level down: the province stays, the city is cleared and the city
        /// list is loaded for the new county.
        /// </summary>
        private async Task CountyChangedAsync()
        {
            _countyId = SelectedId(cmbCounty);
            _cityId = 0;
            await LoadCityOptionAsync(_countyId);
        }

        /// <summary>
        /// Puts the person on the controls LoadPersonDataAsync leaves (code, name, dates, account
        /// type, category, person kind, custom fields) and the picked ids the save reads. A new
        /// person starts as a new row with the next numeric code. The references are bound last.
        /// </summary>
        private void BindingToManager()
        {
            // The lookup is read without tracking, so these rows add nothing to what SaveAsync
            // later writes through the same _Context.
            var types = _Context.FloatAccountTypes.AsNoTracking().Where(t => t.IsActive).OrderBy(t => t.SortIndex)
                .Select(t => new CmbItem { Id = t.Id, Name = t.Name }).ToList();
            // The display and value members are set before DataSource, so the items bind by Name
            // and by their long Id, which SelectedId reads.
            cmbFloatAccountType.DisplayMember = nameof(CmbItem.Name);
            cmbFloatAccountType.ValueMember = nameof(CmbItem.Id);
            cmbFloatAccountType.DataSource = types;
            // Binding selects the first item on its own; -1 leaves the list blank unless the
            // person already has a type.
            cmbFloatAccountType.SelectedIndex = -1;

            // Only a new form with no loaded record gets a fresh person. An edit whose id matched
            // nothing stays null and stops at the next check.
            if (_PersonData == null && _isNew)
            {
                // Every person's code is read into memory and parsed; a code that is not a number
                // counts as 0, and no rows gives 0 + 1 = 1. For example, the codes "7", "12" and
                // "A3" give 7, 12 and 0, a maximum of 12, and the next code "13".
                var next = _Context.Persons.AsNoTracking().Select(p => p.Code).ToList()
                    .Select(c => long.TryParse(c, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                // The new record is not added to _Context here; SaveAsync adds it.
                _PersonData = new Persons
                {
                    CompanyId = Current.CompanyId,
                    BranchId = Current.BranchId,
                    Code = next.ToString(),
                    DocDate = DateTime.Today,
                    IsActive = true,
                    UniqueId = Guid.NewGuid()
                };
            }
            if (_PersonData == null) return;

            txtCode.Text = _PersonData.Code;
            txtName.Text = _PersonData.Name;
            maskDocDate.Text = _PersonData.DocDate?.ToPersianDate() ?? string.Empty;
            txtDescription.Text = _PersonData.Description;
            cbIsActive.Checked = _PersonData.IsActive;
            // "#,0" adds group separators and no decimals, so 1500000 shows as "1,500,000". A null
            // limit leaves the box empty.
            txtCreditLimit.Text = _PersonData.CreditLimit?.ToString("#,0");
            txt1.Text = _PersonData.CustomField1;
            txt2.Text = _PersonData.CustomField2;
            txt3.Text = _PersonData.CustomField3;
            // Only a positive id is selected; otherwise the blank selection set above stays.
            if (_PersonData.FloatAccountTypeId > 0) cmbFloatAccountType.SelectedValue = _PersonData.FloatAccountTypeId;
            // The account type can only be chosen for a new person. SaveAsync likewise copies
            // _floatAccountTypeId into the record only when _isNew.
            cmbFloatAccountType.Enabled = _isNew;
            if (_PersonData.PersonCategoryId > 0) CmbPersonCategory.SelectedValue = _PersonData.PersonCategoryId.Value;
            // TaxPayerTypeId is an int, so it is cast to long to match the long item values that
            // SelectedId reads back.
            if (_PersonData.TaxPayerTypeId > 0) cmbIndividualOrLegal.SelectedValue = (long)_PersonData.TaxPayerTypeId.Value;
            _floatAccountTypeId = _PersonData.FloatAccountTypeId;
            // The province the combo already shows takes precedence. The stored ProvinceId is used
            // only when nothing is selected, and 0 when that is null too.
            _provinceId = cmbProvince.SelectedValue is long provinceId ? provinceId : _PersonData.ProvinceId ?? 0;
            _cityId = _PersonData.CityId ?? 0;
            _genderOptionId = _PersonData.GenderId ?? 0;
            _prmValueId = _PersonData.CreditControlTypeId ?? 0;

            // The reference grid loads last, after the record is settled; a new person has Id 0
            // here.
            EventHandlerExtensions.RunSafe(() => LoadReferenceAsync<PersonReferences>(_PersonData.Id));
        }

        /// <summary>
        /// This only renumbers the grid rows. It returns a completed task so it fits callers that
        /// expect a Task.
        /// </summary>
        private Task RefreshReferencesAsync()
        {
            UpdateRowNumbers();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves the person as the form shows it: GetPersonData copies the boxes, the rules and the
        /// E.164 numbers are checked, the references of the grid are added, updated or removed, and a
        /// new person gets its float account of the chosen type (coded as the float account service
        /// codes them). A picked picture is stored as the person's default picture.
        /// </summary>
        private async Task SaveAsync()
        {
            // An edit whose id matched no person has nothing to save.
            if (_PersonData == null) return;
            // This commits the cell still being edited into its bound row. Without it, the last
            // value typed in the grid would be missing from the save.
            dGVReference.EndEdit();
            GetPersonData();
            // What GetPersonData leaves: the account type of a new person, the category, the person
            // kind, the price group and the custom fields.
            if (_isNew) _PersonData.FloatAccountTypeId = _floatAccountTypeId;
            // For the category, the person kind and the price group, an unselected combo (0) is
            // stored as null rather than 0.
            _PersonData.PersonCategoryId = SelectedId(CmbPersonCategory) > 0 ? SelectedId(CmbPersonCategory) : null;
            _PersonData.TaxPayerTypeId = SelectedId(cmbIndividualOrLegal) > 0 ? (int)SelectedId(cmbIndividualOrLegal) : null;
            _PersonData.PriceGroupId = SelectedId(cmbPriceGroupOption) > 0 ? SelectedId(cmbPriceGroupOption) : null;
            _PersonData.CustomField1 = txt1.Text;
            _PersonData.CustomField2 = txt2.Text;
            _PersonData.CustomField3 = txt3.Text;
            // The phone numbers are normalized only after Validation passes. Either failure
            // returns before anything is added to _Context or saved.
            if (!Validation() || !NormalizePhoneNumbers()) return;

            // One server time stamps the person, the account and every reference of this save.
            var now = DateTimeHelper.GetServerDateTime(_Context);
            if (_isNew && _PersonData.Id == 0)
            {
                _PersonData.InsertedBy = Current.UserId;
                _PersonData.InsertServerDateTime = now;
                _PersonData.UpdateVersion = 1;
                // The float account is linked by its Person navigation. Its person id is therefore
                // filled in when the new person is inserted in the same SaveChangesAsync.
                _Context.Persons.Add(_PersonData);
                _Context.FloatAccounts.Add(new FloatAccounts
                {
                    CompanyId = _PersonData.CompanyId,
                    BranchId = _PersonData.BranchId,
                    FloatAccountTypeId = _PersonData.FloatAccountTypeId,
                    Person = _PersonData,
                    Code = await new FloatAccountService(_dbContextFactory).GenerateFloatAccountCodeAsync(_PersonData.FloatAccountTypeId),
                    Name = _PersonData.Name,
                    IsActive = true,
                    InsertedBy = Current.UserId,
                    InsertServerDateTime = now,
                    UniqueId = Guid.NewGuid()
                });
            }
            else
            {
                _PersonData.UpdatedBy = Current.UserId;
                _PersonData.UpdateServerDateTime = now;
                // UpdateVersion counts edits: 1 on insert, plus one on each save.
                _PersonData.UpdateVersion += 1;
            }

            // References: rows removed from the grid are deleted, named rows added or updated in the
            // grid's order (their SortIndex).
            var rows = dGVReference.DataSource as BindingList<PersonReferences> ?? new BindingList<PersonReferences>();
            // Only a saved person can have stored references. Those whose ids are no longer in the
            // grid are removed; for example, stored 5, 6, 7 with 5 and 7 left in the grid removes
            // 6. New rows have Id 0 and never enter kept.
            if (_PersonData.Id > 0)
            {
                var kept = rows.Where(r => r.Id > 0).Select(r => r.Id).ToList();
                _Context.PersonReferences.RemoveRange(_Context.PersonReferences.Where(r => r.PersonId == _PersonData.Id && !kept.Contains(r.Id)));
            }
            // SortIndex is renumbered 1, 2, 3 in grid order over named rows only. A new row with a
            // blank name is not added. A saved row whose name was cleared keeps its id in kept, so
            // it is neither removed nor stamped.
            long sortIndex = 1;
            foreach (var reference in rows.Where(r => !string.IsNullOrWhiteSpace(r.Name)))
            {
                reference.SortIndex = sortIndex++;
                if (reference.Id > 0)
                {
                    reference.UpdatedBy = Current.UserId;
                    reference.UpdateServerDateTime = now;
                    continue;
                }
                reference.InsertedBy = Current.UserId;
                reference.InsertServerDateTime = now;
                reference.UpdateVersion = 1;
                // Setting the navigation lets the reference of a new person get its person id on
                // save.
                reference.Person = _PersonData;
                _Context.PersonReferences.Add(reference);
            }

            // This must run after every Add, so the person, the account and the new references all
            // lose their null strings before the write.
            FillNullTexts(_Context);
            await _Context.SaveChangesAsync();

            // The picture needs the person's id, so it is stored after the save. A failure here
            // leaves the person already saved.
            if (_personImageBytes != null)
                await _PersonImagesService.AddImageAsync(_PersonData.Id, _personImageBytes, Path.GetFileName(_personImageFilePath), true);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// New rows get empty text instead of null in their text columns: the tables the login's
        /// schema step creates declare the model's text columns NOT NULL.
        /// </summary>
        private static void FillNullTexts(DBContext db)
        {
            // Only Added entries are changed. Every writable, non-indexed string property that
            // holds null becomes empty, and modified rows keep their nulls.
            foreach (var entry in db.ChangeTracker.Entries().Where(e => e.State == EntityState.Added))
                foreach (var property in entry.Entity.GetType().GetProperties())
                    if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(entry.Entity) == null)
                        property.SetValue(entry.Entity, string.Empty);
        }

        /// <summary>A picture picked from a file is shown and stored with the person on save.</summary>
        private Task SelectImageAsync()
        {
            using var dialog = new OpenFileDialog { Filter = "Images|*.jpg;*.jpeg;*.png;*.bmp;*.gif" };
            // Cancelling the dialog leaves the current picture and bytes as they are.
            if (dialog.ShowDialog(this) != DialogResult.OK) return Task.CompletedTask;
            _personImageFilePath = dialog.FileName;
            // The bytes and the file name are kept for SaveAsync, which stores them with the
            // person.
            _personImageBytes = File.ReadAllBytes(dialog.FileName);
            using var converter = new BytesToImageConverter(_personImageBytes);
            _personImage = converter.GetImage();
            picPerson.Image = _personImage;
            return Task.CompletedTask;
        }

        /// <summary>Takes the picture off the form; a saved person's default picture is deleted.</summary>
        private async Task RemoveImageAsync()
        {
            // The form state is cleared first, then a saved person's default picture is deleted
            // right away, not at save, so closing without saving does not bring it back.
            _personImageBytes = null;
            _personImageFilePath = string.Empty;
            _personImage = null;
            picPerson.Image = null;
            if (_PersonData?.Id > 0 && await _PersonImagesService.GetDefaultImageAsync(_PersonData.Id) is { } image)
                await _PersonImagesService.DeleteImageAsync(image.Id, _PersonData.Id);
        }

        /// <summary>The person's card through the print module (its template, or the plain table of these fields).</summary>
        private Task PrintAsync()
        {
            // A null person prints nothing.
            if (_PersonData == null) return Task.CompletedTask;
            // The keys are Persons property names and the values are their captions, in the order
            // the plain table shows them.
            var columns = new Dictionary<string, string>
            {
                [nameof(Persons.Code)] = "کد",
                [nameof(Persons.Name)] = "نام و نام خانوادگی",
                [nameof(Persons.NationalCode)] = "کد ملی",
                [nameof(Persons.EconomicCode)] = "کد اقتصادی",
                [nameof(Persons.MobileNumber)] = "موبایل",
                [nameof(Persons.PhoneNumber)] = "تلفن",
                [nameof(Persons.PostalCode)] = "کد پستی",
                [nameof(Persons.Address)] = "آدرس"
            };
            // The card prints the values held in _PersonData. Box edits reach that record only
            // through SaveAsync, so unsaved edits are not printed.
            return Program.ServiceProvider.GetRequiredService<IReportService>().PreviewDynamicReportAsync(new object[] { _PersonData }, "FastReport_Person", columns);
        }

        /// <summary>The taxpayer record of the economic code (national tax server) fills the person's name and national id.</summary>
        private async Task UpdateFromTaxAsync()
        {
            var economicCode = txtEconomicCode.Text.Trim();
            // An empty or blank economic code shows a warning and makes no call.
            if (string.IsNullOrWhiteSpace(economicCode))
            {
                CustomMessageBox.Show("کد اقتصادی شخص الزامی است، لطفاً آن را وارد کنید.", "کد اقتصادی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var taxService = Program.ServiceProvider.GetRequiredService<ITaxService>();
            // The tax call runs on a worker thread so the form keeps responding while it waits.
            var taxpayer = await Task.Run(() => taxService.GetTaxApi().GetTaxpayer(economicCode));
            // The last name is preferred and the name is used when it is blank. Both fill the name
            // box only; nothing is saved until SaveAsync.
            txtName.Text = string.IsNullOrWhiteSpace(taxpayer.LastName) ? taxpayer.Name : taxpayer.LastName;
            // A blank national id from the server keeps the code already typed.
            if (!string.IsNullOrWhiteSpace(taxpayer.NationalId)) txtNationalCode.Text = taxpayer.NationalId;
        }

        /// <summary>The profile report of the person's account.</summary>
        private void OpenReport()
        {
            // This takes the first float account of a saved person. An unsaved person or one with
            // no account gives 0, and nothing opens.
            var accountId = _PersonData?.Id > 0 ? _Context.FloatAccounts.AsNoTracking().Where(a => a.PersonId == _PersonData.Id).Select(a => a.Id).FirstOrDefault() : 0;
            if (accountId > 0)
                TabManager.OpenTab("پروفایل شخص", () => new FrmPersonProfileReport(_dbContextFactory, accountId), true);
        }
    }

    /// <summary>An item of the person form's combo lists.</summary>
    public class CmbItem
    {
        /// <summary>
        /// The id is a long because SelectedId only accepts long values.
        /// </summary>
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// Orders by SortIndex, which SaveAsync writes as 1, 2, 3 in grid order, so the grid reloads in
    /// the order it was saved.
    /// </summary>
    public static class PersonReferenceQueryExtensions
    {
        /// <summary>The references of one person in their order (none for a null id).</summary>
        public static IQueryable<PersonReferences> ConvertPersonReferenceQuery(this IQueryable<PersonReferences> query, long? personId)
            => query.Where(r => r.PersonId == personId).OrderBy(r => r.SortIndex);
    }
}
