/*
 * Loads one person record and its lookup lists into an edit form, and copies the edited values
 * back into the same tracked entity. The constructor makes a context from the factory and starts
 * LoadFormAsync. That method fills each combo first, then applies custom fields, loads the person,
 * binds, and sets read-only, validator and permission states, in that order. On the saving side,
 * GetPersonData writes the controls into _PersonData, Validation checks required fields and
 * lengths, and NormalizePhoneNumbers rewrites the person's and references' numbers to E.164 in
 * place. The reference grid is bound to PersonReferences properties, and its row events trigger a
 * refresh.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPerson : BaseForm
    {
        #region Fields and Constructor
        /// <summary>
        /// Created once in the constructor and used by every query in this form, so the person read
        /// by LoadPersonDataAsync stays tracked by this same context while GetPersonData edits it.
        /// </summary>
        private readonly DBContext _Context;
        /// <summary>
        /// Kept so PersonImagesService and the forms opened by NewPerson and EditPerson receive the
        /// same factory.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ICustomFieldsService _CustomFieldsService;
        private PersonImagesService _PersonImagesService;
        /// <summary>
        /// Set by LoadPersonDataAsync and null when no Persons row matches _id. GetPersonData then
        /// does nothing, and NormalizePhoneNumbers returns false without a message.
        /// </summary>
        private Persons? _PersonData;
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// The id passed to the constructor; NewPerson opens a form with 0.
        /// </summary>
        private readonly long? _id;
        private Image? _personImage;
        private string _personImageFilePath = string.Empty;
        private byte[] _personImageBytes;
        private long? _selectedCountyId;
        /// <summary>
        /// Selection ids start at 0, meaning nothing chosen. GetPersonData turns a gender or credit
        /// control id of 0 or less into null, and Validation rejects a province or county id of 0.
        /// </summary>
        private long _genderOptionId = 0;
        private long _prmValueId = 0;
        private long _provinceId = 0;
        private long _countyId = 0;
        private long _cityId = 0;
        private long _floatAccountTypeId = 0;
        public FrmPerson(long personId, IDbContextFactory<DBContext> dbContextFactory, ICustomFieldsService customFieldsService, bool isNew = false, bool isReadOnly = false)
        {
            // Must run before anything else, because LoadFormAsync and the title assignment use
            // the designer-created controls.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _Context = dbContextFactory.CreateDbContext();
            _CustomFieldsService = customFieldsService;
            _PersonImagesService = new PersonImagesService(_dbContextFactory);
            _id = personId;
            _isNew = isNew;
            _isReadOnly = isReadOnly;
            // The title depends on _isNew alone, so a read-only form shows the edit title.
            this.Text = _isNew ? PersonFormTexts.PersonNewForm : PersonFormTexts.PersonEditForm;
            ControlExtensions.RunWithHiddenLoading(this, LoadFormAsync);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// The combos are filled before LoadPersonDataAsync so that setting their Text can match an
        /// item already in the list. ResetForm and ConfigureButtonsBasedOnPermissions run last, so
        /// their Enabled and Visible settings are the ones that stay. An exception in any step
        /// skips every later step and shows its message.
        /// </summary>
        private async Task LoadFormAsync()
        {
            try
            {
                SetupDataGridView();
                await LoadPersonCategoryAsync();
                await LoadIndividualOrLegalAsync();
                await LoadTitleOptionAsync();
                await LoadGenderOptionAsync();
                await LoadMaritalStatusOptionAsync();
                await LoadProvinceOptionAsync();
                await LoadCreditControlTypeOptionAsync();
                await LoadPriceGroupOptionAsync();
                ApplyCustomFields();
                await LoadPersonDataAsync();
                BindingToManager();
                ResetForm();
                ConfigureInputValidation();
                ConfigureButtonsBasedOnPermissions();
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ex.Message, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ApplyCustomFields()
        {
            // Three panel, label and textbox triples are handed to the custom fields cache, each
            // group passed in that fixed order.
            CustomFieldsCache.ApplyCustomFields(
        this,
        panel4, lbl1, txt1,
        panel3, lbl2, txt2,
        panel2, lbl3, txt3
    );
        }

        /// <summary>
        /// Fills the form from the Persons row with Id == _id. When no row matches, every control
        /// is left as the loaders set it.
        /// </summary>
        private async Task LoadPersonDataAsync()
        {
            _PersonData = await _Context.Persons.FirstOrDefaultAsync(p => p.Id == _id);
            if (_PersonData != null)
            {
                txtNationalCode.Text = _PersonData.NationalCode;
                txtPhoneNumber.Text = _PersonData.PhoneNumber;
                txtMobileNumber.Text = _PersonData.MobileNumber;
                txtFaxNumber.Text = _PersonData.FaxNumber;
                txtEmail.Text = _PersonData.Email;
                txtAddress.Text = _PersonData.Address;
                txtPostalCode.Text = _PersonData.PostalCode;
                txtRegistrationCode.Text = _PersonData.RegistrationCode;
                txtEconomicCode.Text = _PersonData.EconomicCode;
                long? provinceId;
                // A missing or zero ProvinceId is recovered from the county. For example,
                // ProvinceId null with CountyId 7 takes the Province of county 7. Otherwise the
                // stored ProvinceId is used as is, even when it is null.
                if ((_PersonData.ProvinceId is null || _PersonData.ProvinceId == 0) && _PersonData.CountyId > 0)
                {
                    var county = await _Context.Counties.Include(c => c.Province).FirstOrDefaultAsync(c => c.Id == _PersonData.CountyId);
                    provinceId = county?.Province?.Id;
                }
                else
                {
                    provinceId = _PersonData.ProvinceId;
                }

                // A lifted comparison with null is false, so a null province id skips this lookup.
                if (provinceId > 0)
                {
                    var province = await _Context.Provinces.FirstOrDefaultAsync(p => p.Id == provinceId);
                    if (province != null)
                    {
                        cmbProvince.Text = province.Name;
                    }
                }
                // Called even for a null id; LoadCountyOptionAsync only fills the county list when
                // a value is present.
                await LoadCountyOptionAsync(provinceId);

                if (_PersonData.CountyId > 0)
                {
                    var county = await _Context.Counties.FirstOrDefaultAsync(c => c.Id == _PersonData.CountyId);
                    if (county != null)
                    {
                        cmbCounty.Text = county.Name;
                        // Holds the record's county, so GetPersonData writes the same county back
                        // and Validation sees a non-zero county id.
                        _countyId = _PersonData.CountyId.Value;
                        await LoadCityOptionAsync(_PersonData.CountyId);
                        // The city text is cleared after the city list loads. The stored city's
                        // name is applied just below when CityId is set.
                        cmbCity.Text = null;
                    }
                }
                if (_PersonData.CityId > 0)
                {
                    var city = await _Context.Cities.FirstOrDefaultAsync(c => c.Id == _PersonData.CityId);
                    if (city != null)
                    {
                        cmbCity.Text = city.Name;
                    }
                }
                // Gender and credit control type come from enum items rather than tables. The
                // stored id is matched against each item's Id, and the item's Name is shown.
                if (_PersonData.GenderId > 0)
                {
                    var gender = AppEnumHelper.GetEnumItems<AppEnums.Gender>().FirstOrDefault(g => g.Id == _PersonData.GenderId);
                    if (gender != null)
                    {
                        cmbGenderOption.Text = gender.Name;
                    }
                }
                if (_PersonData.CreditControlTypeId > 0)
                {
                    var creditControlType = AppEnumHelper.GetEnumItems<AppEnums.CreditControlType>().FirstOrDefault(ct => ct.Id == _PersonData.CreditControlTypeId);
                    if (creditControlType != null)
                    {
                        cmbCreditControlType.Text = creditControlType.Name;
                    }
                }
                if (_PersonData.PriceGroupId > 0)
                {
                    // The price group is looked up in PriceTypes by PriceGroupId, and its Name is
                    // shown.
                    var creditControlType = await _Context.PriceTypes.FirstOrDefaultAsync(ct => ct.Id == _PersonData.PriceGroupId);
                    if (creditControlType != null)
                    {
                        cmbPriceGroupOption.Text = creditControlType.Name;
                    }
                }
                // A null Birthday gives null here, which leaves the mask empty (given as empty text:
                // Mono's MaskedTextBox throws on a null Text).
                var birthdays = _PersonData.Birthday?.ToPersianDate();
                maskBirthday.Text = birthdays ?? string.Empty;
                // The year box shows "1300/01/01" in full when that is the Persian date, and
                // otherwise the first four characters of it. For example, "1375/06/12" gives
                // "1375". A null Birthday gives null.
                txtBirthday.Text = birthdays == "1300/01/01" ? "1300/01/01" : _PersonData.Birthday?.ToPersianDate().Substring(0, 4);

                // The default image is converted only when both the image row and its bytes exist.
                // The resulting Image is kept in _personImage, and the using statement disposes
                // the converter after GetImage.
                var personImage = await _PersonImagesService.GetDefaultImageAsync(_PersonData.Id);
                txtSortIndex.Text = _PersonData.SortIndex.ToString();
                txtTaxPayerId.Text = _PersonData.TaxPayerId;
                if (personImage != null && personImage.PersonImage != null)
                {
                    using var converter = new BytesToImageConverter(personImage.PersonImage);
                    this._personImage = converter.GetImage();
                }
            }
        }


        /// <summary>
        /// Loads the active cities of one county as Id/Name items, read without tracking. A null
        /// countyId leaves cmbCity unchanged.
        /// </summary>
        private async Task LoadCityOptionAsync(long? countyId)
        {
            if (countyId.HasValue)
            {
                var cities = await _Context.Cities.Where(c => c.CountyId == countyId.Value && c.IsActive)
                    .AsNoTracking()
                    .Select(c => new CmbItem { Id = c.Id, Name = c.Name })
                    .ToListAsync();
                // The binding runs through Invoke on the thread that owns the form. The task this
                // method returns does not wait for it.
                _ = Task.Run(() =>
                {
                    this.Invoke(new Action(() =>
                    {
                        cmbCity.DataSource = cities;
                        cmbCity.DisplayMember = "Name";
                        cmbCity.ValueMember = "Id";
                        // With index -1, nothing is selected after binding.
                        cmbCity.SelectedIndex = -1;
                    }));
                });
            }
        }

        /// <summary>
        /// Loads every county of the province as Id/Name items, with no IsActive filter. A null
        /// provinceId leaves cmbCounty unchanged.
        /// </summary>
        private async Task LoadCountyOptionAsync(long? provinceId)
        {
            if (provinceId.HasValue)
            {
                var counties = await _Context.Counties.Where(c => c.ProvinceId == provinceId.Value).Select(c => new CmbItem { Id = c.Id, Name = c.Name }).ToListAsync();
                _ = Task.Run(() =>
                {
                    this.Invoke(new Action(() =>
                    {
                        cmbCounty.DataSource = counties;
                        cmbCounty.DisplayMember = "Name";
                        cmbCounty.ValueMember = "Id";
                        cmbCounty.SelectedIndex = -1;
                    }));
                });
            }
        }

        /// <summary>
        /// Builds the reference grid's columns by hand. Each column's Name and DataPropertyName are
        /// the PersonReferences property name, so cells can be read with nameof, as
        /// UpdateRowNumbers does. AllowUserToAddRows keeps a blank entry row at the end.
        /// </summary>
        private void SetupDataGridView()
        {
            dGVReference.Columns.Clear();
            dGVReference.AutoGenerateColumns = false;
            dGVReference.AllowUserToAddRows = true;
            dGVReference.AllowUserToDeleteRows = true;
            dGVReference.ReadOnly = false;
            dGVReference.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            // SortIndex (the row number) and WorkInfo are read-only and centered. The other four columns are editable
            // and left-aligned.
            var headers = new[]
            {
                new { Header = PersonFormTexts.FrmPerson_ColReferenceName, Name = nameof(PersonReferences.Name), Width = 120, ReadOnly = false },
                new { Header = PersonFormTexts.FrmPerson_ColReferenceFamily, Name = nameof(PersonReferences.Family), Width = 120, ReadOnly = false },
                new { Header = PersonFormTexts.FrmPerson_ColReferencePhone, Name = nameof(PersonReferences.PhoneNumber), Width = 150, ReadOnly = false },
                new { Header = PersonFormTexts.ColNo, Name = nameof(PersonReferences.SortIndex), Width = 50, ReadOnly = true },
                new { Header = PersonFormTexts.FrmPerson_ColReferenceStudyResult, Name = nameof(PersonReferences.StudyResult), Width = 490, ReadOnly = false },
                new { Header = PersonFormTexts.ColDescription, Name = nameof(PersonReferences.WorkInfo), Width = 50, ReadOnly = true }
            };
            // One text column is added per entry, in array order. Wrapping together with AllCells
            // row sizing lets long text make a row taller.
            foreach (var h in headers)
            {
                dGVReference.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = h.Header,
                    DataPropertyName = h.Name,
                    Name = h.Name,
                    Width = h.Width,
                    ReadOnly = h.ReadOnly,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        WrapMode = DataGridViewTriState.True,
                        Alignment = h.Name == nameof(PersonReferences.SortIndex) ||
                                    h.Name == nameof(PersonReferences.WorkInfo)
                                    ? DataGridViewContentAlignment.MiddleCenter
                                    : DataGridViewContentAlignment.MiddleLeft
                    }
                });
            }

            // Adding or removing a row, including the blank entry row the grid creates, runs
            // DGVReference_RowsChanged.
            dGVReference.RowsAdded += DGVReference_RowsChanged;
            dGVReference.RowsRemoved += DGVReference_RowsChanged;
        }

        private void UpdateRowNumbers()
        {
            // Numbers follow grid position, starting at 1, and are stored as the reference's
            // SortIndex. A grid with two data rows shows 1 and 2.
            for (int i = 0; i < dGVReference.Rows.Count; i++)
            {
                // The trailing new row that AllowUserToAddRows provides is skipped, so it never
                // gets a number.
                if (!dGVReference.Rows[i].IsNewRow)
                {
                    dGVReference.Rows[i].Cells[nameof(PersonReferences.SortIndex)].Value = (long)(i + 1);
                }
            }
        }

        /// <summary>
        /// Fetches the references for id through ConvertPersonReferenceQuery. It binds them as a
        /// BindingList&lt;PersonReferences&gt;, the type NormalizePhoneNumbers and Validation test
        /// for. With any other grid source, both skip their reference checks.
        /// </summary>
        private async Task LoadReferenceAsync<TEntity>(long? id) where TEntity : class
        {
            var query = _Context.Set<PersonReferences>().AsQueryable();
            var convertedQuery = query.ConvertPersonReferenceQuery(id);
            var result = await convertedQuery.ToListAsync();
            dGVReference.DataSource = new BindingList<PersonReferences>(result);
        }

        /// <summary>
        /// Checks the numbers in order: mobile, phone, fax, then each reference. Blank numbers are
        /// skipped. The first number that fails shows a warning, focuses its control and returns
        /// false, and numbers already rewritten stay rewritten. For example, a valid mobile with an
        /// invalid phone leaves the mobile in E.164 and the phone unchanged.
        /// </summary>
        private bool NormalizePhoneNumbers()
        {
            if (_PersonData == null) return false;

            if (!string.IsNullOrWhiteSpace(_PersonData.MobileNumber))
            {
                if (!PhoneNumberHelper.TryNormalizeToE164(_PersonData.MobileNumber, out var normalized))
                {
                    CustomMessageBox.Show(PersonFormTexts.FrmPerson_InvalidMobileNumber, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtMobileNumber.Focus();
                    return false;
                }
                _PersonData.MobileNumber = normalized;
            }

            if (!string.IsNullOrWhiteSpace(_PersonData.PhoneNumber))
            {
                if (!PhoneNumberHelper.TryNormalizeToE164(_PersonData.PhoneNumber, out var normalized))
                {
                    CustomMessageBox.Show(PersonFormTexts.FrmPerson_InvalidPhoneNumber, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPhoneNumber.Focus();
                    return false;
                }
                _PersonData.PhoneNumber = normalized;
            }

            if (!string.IsNullOrWhiteSpace(_PersonData.FaxNumber))
            {
                if (!PhoneNumberHelper.TryNormalizeToE164(_PersonData.FaxNumber, out var normalized))
                {
                    CustomMessageBox.Show(PersonFormTexts.FrmPerson_InvalidFaxNumber, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtFaxNumber.Focus();
                    return false;
                }
                _PersonData.FaxNumber = normalized;
            }

            if (dGVReference.DataSource is BindingList<PersonReferences> references)
            {
                // Only references with a phone number are checked, and the warning appends that
                // reference's Name so the user can find the row.
                foreach (var reference in references.Where(r => !string.IsNullOrWhiteSpace(r.PhoneNumber)))
                {
                    if (!PhoneNumberHelper.TryNormalizeToE164(reference.PhoneNumber, out var normalized))
                    {
                        CustomMessageBox.Show($"{PersonFormTexts.FrmPerson_InvalidPhoneNumber} `{reference.Name}`", PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        dGVReference.Focus();
                        return false;
                    }
                    reference.PhoneNumber = normalized;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the controls into the tracked _PersonData. A blank national code becomes
        /// CommonValues.NoCode. CityId is overwritten only when _cityId is positive, so 0 keeps the
        /// stored city. Description and TaxPayerId are trimmed, and the other text fields are
        /// copied as typed.
        /// </summary>
        private void GetPersonData()
        {
            if (_PersonData == null) return;

            _PersonData.Code = txtCode.Text;
            _PersonData.Name = txtName.Text;
            _PersonData.DocDate = DateTimeHelper.ToGregorianDate(maskDocDate.Text);
            _PersonData.Description = txtDescription.Text?.Trim();
            _PersonData.IsActive = cbIsActive.Checked;
            _PersonData.PhoneNumber = txtPhoneNumber.Text;
            _PersonData.MobileNumber = txtMobileNumber.Text;
            _PersonData.FaxNumber = txtFaxNumber.Text;
            _PersonData.Email = txtEmail.Text;
            _PersonData.PostalCode = txtPostalCode.Text;
            _PersonData.NationalCode = string.IsNullOrWhiteSpace(txtNationalCode.Text) ? CommonValues.NoCode : txtNationalCode.Text;
            _PersonData.RegistrationCode = txtRegistrationCode.Text;
            _PersonData.EconomicCode = txtEconomicCode.Text;
            _PersonData.Address = txtAddress.Text;
            _PersonData.ProvinceId = _provinceId;
            _PersonData.CountyId = _countyId;
            if (_cityId > 0)
            {
                _PersonData.CityId = _cityId;
            }
            // A mask that is not a valid Persian date stores a null Birthday, not a converted
            // value.
            _PersonData.Birthday = PersianDateValidator.IsValidPersianDate(maskBirthday.Text) == false ? null : DateTimeHelper.ToGregorianDate(maskBirthday.Text);
            _PersonData.GenderId = _genderOptionId <= 0 ? null : _genderOptionId;
            // Text that does not parse gives a credit limit of 0, and the same fallback applies to
            // SortIndex below.
            _PersonData.CreditLimit = decimal.TryParse(txtCreditLimit.Text, out decimal result) ? result : 0;
            _PersonData.CreditControlTypeId = _prmValueId <= 0 ? null : _prmValueId;
            _PersonData.SortIndex = long.TryParse(txtSortIndex.Text, out long index) ? index : 0;
            _PersonData.TaxPayerId = txtTaxPayerId.Text.Trim();
        }

        /// <summary>
        /// Returns false at the first failed rule, after showing its message. The rules are a
        /// non-blank name, non-zero province and county ids, an account type for new forms, a tax
        /// payer id of at most 30 characters, and complete references.
        /// </summary>
        private bool Validation()
        {
            if (String.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show(PersonFormTexts.FrmPerson_EnterFullName, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (_provinceId == 0 || _countyId == 0)
            {
                CustomMessageBox.Show(PersonFormTexts.FrmPerson_ProvincesAndCities, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (_isNew == true)
            {
                // When _PersonData is null, the null-conditional gives null, which is not equal to
                // 0, so this check passes.
                if (_PersonData?.FloatAccountTypeId == 0)
                {
                    CustomMessageBox.Show(PersonFormTexts.FrmPerson_SelectAccountTypeText, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            if (txtTaxPayerId.Text?.Length > 30)
            {
                CustomMessageBox.Show(PersonFormTexts.FrmPerson_MaxLength30TaxPayerIdText, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (dGVReference.DataSource is BindingList<PersonReferences> references)
            {
                foreach (var reference in references)
                {
                    // Only rows with a Name are checked; each needs a phone number and a study
                    // result. Rows with a blank name pass whatever else they hold.
                    if (!String.IsNullOrWhiteSpace(reference.Name))
                        if (String.IsNullOrWhiteSpace(reference.PhoneNumber) || String.IsNullOrWhiteSpace(reference.StudyResult))
                        {
                            CustomMessageBox.Show(PersonFormTexts.FrmPerson_AllReferenceMustIncludeNameStudyResultPhone, PersonFormTexts.Critical, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                }
            }
            return true;
        }

        private void DGVReference_RowsChanged(object? sender, EventArgs e)
        {
            // Row additions and removals hand RefreshReferencesAsync to RunSafe instead of
            // awaiting it in the event handler.
            EventHandlerExtensions.RunSafe(RefreshReferencesAsync);
        }

        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            // Set before Close so a caller that opened the form with ShowDialog receives Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void NewPerson()
        {
            // Declining the question leaves this form open and unchanged.
            if (!DialogHelper.ShowQuestion(PersonFormTexts.FrmPerson_NewPersonQuestion, PersonFormTexts.Question))
            {
                return;
            }
            // The replacement form opens in new, editable mode with id 0 and the same factory and
            // service, and this form then closes.
            var frmPerson = new FrmPerson(0, _dbContextFactory, _CustomFieldsService, true, false);
            frmPerson.Show();
            Close();
        }

        private void EditPerson()
        {
            if (!DialogHelper.ShowQuestion(PersonFormTexts.FrmPerson_EditPersonQuestion, PersonFormTexts.Question) || !_id.HasValue)
            {
                return;
            }
            // The form reopens with the same id in editable mode, and this one closes.
            var frmPerson = new FrmPerson(_id.Value, _dbContextFactory, _CustomFieldsService, false, false);
            frmPerson.Show();
            Close();
        }

        private void ExitForm()
        {
            Close();
        }

        /// <summary>
        /// The toolbar and image buttons pass their async work to EventHandlerExtensions.RunSafe,
        /// as the grid row handler does.
        /// </summary>
        private void BtnUpdateFromTax_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(UpdateFromTaxAsync);
        }

        private void BtnSelectImage_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectImageAsync);
        }

        private void BtnRemoveImage_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(RemoveImageAsync);
        }

        private void BtnPrint_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(PrintAsync);
        }

        private void ConfigureInputValidation()
        {
            // Credit limit gets thousands grouping plus numeric-only input. The mobile, phone and
            // fax boxes get their own validators, and the code fields are numeric-only.
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtCreditLimit);
            NumericInputValidator.EnableRestrictedNumericInput(txtCreditLimit);
            MobileInputValidator.EnableMobileInput(txtMobileNumber, 22);
            PhoneInputValidator.EnablePhoneInput(txtPhoneNumber, 22);
            PhoneInputValidator.EnablePhoneInput(txtFaxNumber, 22);
            NumericInputValidator.EnableRestrictedNumericInput(txtPostalCode);
            NumericInputValidator.EnableRestrictedNumericInput(txtNationalCode);
            NumericInputValidator.EnableRestrictedNumericInput(txtRegistrationCode);
            NumericInputValidator.EnableRestrictedNumericInput(txtEconomicCode);
        }

        private async Task LoadPersonCategoryAsync()
        {
            // Each combo loader reads its rows without tracking and passes a blank item (Name "")
            // and _IsFormNewOrNull to DataSourceStructure.
            var data = await _Context.PersonCategories.AsNoTracking().ToArrayAsync();
            await _BindingSource.DataSourceStructure(CmbPersonCategory, data, nameof(PersonCategories.Id), nameof(PersonCategories.Name), new PersonCategories { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadGenderOptionAsync()
        {
            // Gender items come from the enum, not from a table.
            var data = AppEnumHelper.GetEnumItems<AppEnums.Gender>().ToArray();
            await _BindingSource.DataSourceStructure(cmbGenderOption, data, nameof(EnumItem<AppEnums.Gender>.Id), nameof(EnumItem<AppEnums.Gender>.Name), new EnumItem<AppEnums.Gender> { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadMaritalStatusOptionAsync()
        {
            var data = await _Context.PrMaritalStatus.AsNoTracking().ToArrayAsync();
            await _BindingSource.DataSourceStructure(CmbMaritalStatus, data, nameof(PrMaritalStatus.Id), nameof(PrMaritalStatus.Name), new PrMaritalStatus { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadProvinceOptionAsync()
        {
            var data = await _Context.Provinces.AsNoTracking().ToArrayAsync();
            await _BindingSource.DataSourceStructure(cmbProvince, data, nameof(Provinces.Id), nameof(Provinces.Name), new Provinces { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadCreditControlTypeOptionAsync()
        {
            var data = AppEnumHelper.GetEnumItems<AppEnums.CreditControlType>().ToArray();
            await _BindingSource.DataSourceStructure(cmbCreditControlType, data, nameof(EnumItem<AppEnums.CreditControlType>.Id), nameof(EnumItem<AppEnums.CreditControlType>.Name), new EnumItem<AppEnums.CreditControlType> { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadPriceGroupOptionAsync()
        {
            var data = await _Context.PriceTypes.AsNoTracking().ToArrayAsync();
            await _BindingSource.DataSourceStructure(cmbPriceGroupOption, data, nameof(PriceTypes.Id), nameof(PriceTypes.Name), new PriceTypes { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadIndividualOrLegalAsync()
        {
            // The person kinds are the tax payer types (real, legal ...). PrGenericData holds the
            // other lookup groups; the group code selects which set feeds each combo.
            var data = AppEnumHelper.GetEnumItems<AppEnums.TaxPayerType>().ToArray();
            await _BindingSource.DataSourceStructure(cmbIndividualOrLegal, data, nameof(EnumItem<AppEnums.TaxPayerType>.Id), nameof(EnumItem<AppEnums.TaxPayerType>.Name), new EnumItem<AppEnums.TaxPayerType> { Name = "" }, _IsFormNewOrNull);
        }

        private async Task LoadTitleOptionAsync()
        {
            // Title options are the PrGenericData rows whose group has the given Code.
            var data = await _Context.PrGenericData.Where(p => p.PrGenericGroup.Code == "04").AsNoTracking().ToArrayAsync();
            await _BindingSource.DataSourceStructure(cmbTitle, data, nameof(PrGenericData.Id), nameof(PrGenericData.Name), new PrGenericData { Name = "" }, _IsFormNewOrNull);
        }

        /// <summary>
        /// The balance and commission boxes are always read-only. In plain edit mode (neither new
        /// nor read-only), Add and Edit are disabled and the method returns. In read-only mode,
        /// every control is disabled, then Exit, Add, Edit and Report are re-enabled. New editable
        /// forms get nothing beyond the read-only boxes.
        /// </summary>
        private void ResetForm()
        {
            foreach (var readOnlyFields in new[] { txtBalance, txtSanadBalance, txtFactorBalance,
                txtCounterValue, txtServiceCommission, txtOtherCommission})
            {
                readOnlyFields.ReadOnly = true;
            }
            if (_isReadOnly == false && _isNew == false)
            {
                baseToolbar.BtnEdit.Enabled = false;
                baseToolbar.BtnAdd.Enabled = false;
                return;
            }
            if (_isReadOnly == true)
            {
                FormHelper.SetControlReadOnlyOrDisabled(this);
                baseToolbar.BtnExit.Enabled = true;
                baseToolbar.BtnAdd.Enabled = true;
                baseToolbar.BtnEdit.Enabled = true;
                btnReport.Enabled = true;
            }
        }

        /// <summary>
        /// Sets Visible from permissions, separately from the Enabled states ResetForm set. The
        /// Save and update-from-tax buttons follow the edit permission.
        /// </summary>
        private void ConfigureButtonsBasedOnPermissions()
        {
            var hasPrint = PermissionService.Check(PermissionKeys.AccountPersons_Print);
            btnPrint.Visible = hasPrint;

            var hasAdd = PermissionService.Check(PermissionKeys.AccountPersons_Add);
            var hasEdit = PermissionService.Check(PermissionKeys.AccountPersons_Edit);
            baseToolbar.BtnAdd.Visible = hasAdd;
            baseToolbar.BtnEdit.Visible = hasEdit;
            baseToolbar.BtnSave.Visible = hasEdit;
            btnUpdateFromTax.Visible = hasEdit;

        }

        #endregion
    }
}
