/*
 * Handles the person screen: listing, loading, editing, soft-deleting and attaching a profile
 * image. Button and grid handlers pass their async work to EventHandlerExtensions.RunSafe.
 * LoadData fills the grid aSM with active persons, and the grid's button columns route clicks to
 * delete, load or print by person id. LoadPersonAsync copies a person into the edit controls and
 * keeps it in aRO. UpdatePersonAsync returns at once while aRO is null, so a person must be loaded
 * first; it then writes the controls, the location id fields (aRS, aRs, aRT, aRt, aRU,
 * _selectedBirthCityId), the selected tax payer type and any picked image back to the database.
 * Each database step opens and disposes its own context from _dbContextFactory.
 */
using Belvivex.App.Dtos;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// فرم مدیریت اشخاص
    /// </summary>
    public partial class FrmPerson : BaseForm
    {

        /// <summary>
        /// The task returned by RunSafe is discarded, so the click handler returns without waiting
        /// for the add to finish; the edit and delete buttons below follow the same pattern.
        /// </summary>
        private void BtnAdd_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await AddPersonAsync());
        }

        private void BtnEdit_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await EditPersonAsync());
        }

        private void BtnDelete_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await DeleteSelectedPersonAsync());
        }


        /// <summary>
        /// Both date buttons share OpenDatePicker and differ only in the masked box they pass in.
        /// </summary>
        private void BtnBirthDatePicker_Click(object? sender, EventArgs e)
        {
            OpenDatePicker(arl);
        }

        private void BtnSecondDatePicker_Click(object? sender, EventArgs e)
        {
            OpenDatePicker(aSa);
        }

        private void OpenDatePicker(MaskedTextBox textBox)
        {
            // The box's current text is handed to the picker as its starting value, and the
            // callback writes the chosen date string straight back into the same box.
            FrmPersianDatePicker.ShowDatePicker(
                textBox,
                date => textBox.Text = date,
                this,
                true,
                10,
                textBox.Text,
                FrmPersianDatePicker.DatePickerMode.Default,
                null);
        }

        /// <summary>
        /// Each clear button empties its text control and resets the matching id field to 0.
        /// UpdatePersonAsync copies these fields into the person unchanged, so a cleared location
        /// is saved as 0, not null.
        /// </summary>
        private void BtnClearCountry_Click(object? sender, EventArgs e)
        {
            aRy.Text = string.Empty;
            aRS = 0;
        }

        private void BtnClearCity_Click(object? sender, EventArgs e)
        {
            arN.Text = string.Empty;
            aRT = 0;
        }

        private void BtnClearBirthCountry_Click(object? sender, EventArgs e)
        {
            arc.Text = string.Empty;
            aRt = 0;
        }

        private void BtnClearBirthProvince_Click(object? sender, EventArgs e)
        {
            arC.Text = string.Empty;
            aRU = 0;
        }

        private void BtnClearProvince_Click(object? sender, EventArgs e)
        {
            aSf.Text = string.Empty;
            aRs = 0;
        }

        private void BtnClearTaxPayerType_Click(object? sender, EventArgs e)
        {
            // This is the same text LoadPersonAsync shows when a person has no tax payer type.
            aST.Text = Texts.تعیین_نشده;
            // The selected type is dropped, and the tax payer type id is cleared on the loaded
            // person only when one is loaded.
            _selectedPersonTaxPayerType = null;
            if (aRO != null)
            {
                // UpdatePersonAsync reads this null on aRO to decide that the stored type must be
                // cleared rather than kept.
                aRO.TaxPayerTypeId = null;
            }
        }

        private async Task LoadData()
        {
            using var DbContext = _dbContextFactory.CreateDbContext();

            // Only rows with IsActive set are listed, which is how soft-deleted persons drop out
            // of the grid.
            var persons = await DbContext.Persons
                .AsNoTracking()
                .Where(p => p.IsActive)
                .Select(p => new
                {
                    p.Id,
                    FullName = p.FullName,
                    NationalId = p.NationalId ?? "",
                    IsHuman = p.IsHuman,
                    // ✅ منطقه سکونت (شهر، استان، کشور)
                    Residence =
                        (p.ResidenceCity != null ? p.ResidenceCity.Name + "، " : "") +
                        (p.ResidenceProvince != null ? p.ResidenceProvince.Name + "، " : "") +
                        (p.ResidenceCountry != null ? p.ResidenceCountry.Name : ""),
                    RegistrationDate = p.CreatedAt.HasValue
                        ? p.CreatedAt.Value.ToPersianDate(PersianDateTime.DateFormat.YYYY_MM_DD)
                        : ""
                })
                .ToListAsync();

            // The anonymous items are wrapped as objects in a BindingList so the grid can bind to
            // them.
            var x = new BindingList<object>(persons.Cast<object>().ToList());
            aSM.DataSource = x;
            // The count is the number of active rows just loaded, not the number of rows currently
            // visible.
            labelCount.Text = $"{Texts.اشخاص.ToLabelFormat()} {persons.Count}";
        }

        private void InitializeDataGridView()
        {
            // Existing columns are cleared and auto-generation is turned off, so only the columns
            // defined below appear. ReadOnly keeps cells from being edited in place.
            aSM.Columns.Clear();
            aSM.AutoGenerateColumns = false;
            aSM.AllowUserToAddRows = false;
            aSM.ReadOnly = true;

            // ستون مخفی ID
            aSM.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Texts.شناسه,
                DataPropertyName = Texts.شناسه,
                Visible = false
            });

            // A cell is filled only when a bound item has a property whose name matches the
            // column's DataPropertyName.
            aSM.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Texts.نام_و_نام_خانوادگی,
                HeaderText = $"{Texts.نام_و_نام_خانوادگی}",
                DataPropertyName = Texts.نام_و_نام_خانوادگی,
                Width = 150
            });

            aSM.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = Texts.حقیقی,
                HeaderText = $"{Texts.نوع}",
                DataPropertyName = Texts.حقیقی,
                Width = 60
            });

            aSM.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Texts.کد_ملی,
                HeaderText = $"{Texts.کد_ملی_شناسه}",
                DataPropertyName = Texts.کد_ملی,
                Width = 200
            });

            aSM.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Texts.محل_سکونت,
                HeaderText = $"{Texts.محل_سکونت}",
                DataPropertyName = Texts.محل_سکونت,
                Width = 120
            });

            aSM.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Texts.تاریخ_ثبت,
                HeaderText = $"{Texts.تاریخ_ثبت}",
                DataPropertyName = Texts.تاریخ_ثبت,
                Width = 80
            });

            // The Name of each button column is what DataGridViewPersons_CellClick compares
            // against to choose an action. The selected text colour is black or white depending on
            // how light the accent colour is, so it stays readable.
            aSM.Columns.Add(new DataGridViewButtonColumn
            {
                Name = Texts.ویرایش,
                HeaderText = $"{Texts.عملیات}",
                Text = $"{Texts.ویرایش}",
                UseColumnTextForButtonValue = true,
                Width = 130,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    BackColor = Session.CurrentTheme.SecondaryColor,
                    ForeColor = Session.CurrentTheme.TextPrimaryColor,
                    SelectionBackColor = Session.CurrentTheme.AccentColor,
                    SelectionForeColor = ThemeManager.IsLightColor(Session.CurrentTheme.AccentColor)
                        ? System.Drawing.Color.Black
                        : System.Drawing.Color.White
                }
            });

            aSM.Columns.Add(new DataGridViewButtonColumn
            {
                Name = Texts.حذف,
                HeaderText = $"{Texts.عملیات}",
                Text = $"{Texts.حذف}",
                UseColumnTextForButtonValue = true,
                Width = 70,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    BackColor = Session.CurrentTheme.DangerBackColor,
                    ForeColor = System.Drawing.Color.White,
                    SelectionBackColor = ThemeManager.Darken(Session.CurrentTheme.DangerBackColor, 20),
                    SelectionForeColor = System.Drawing.Color.White
                }
            });

            aSM.Columns.Add(new DataGridViewButtonColumn
            {
                Name = Texts.چاپ,
                HeaderText = $"{Texts.عملیات}",
                Text = $"{Texts.چاپ}",
                UseColumnTextForButtonValue = true,
                Width = 80,
                FlatStyle = FlatStyle.Flat,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    BackColor = Session.CurrentTheme.SecondaryColor,
                    ForeColor = Session.CurrentTheme.TextPrimaryColor,
                    SelectionBackColor = Session.CurrentTheme.AccentColor,
                    SelectionForeColor = ThemeManager.IsLightColor(Session.CurrentTheme.AccentColor)
                        ? System.Drawing.Color.Black
                        : System.Drawing.Color.White
                }
            });

            // Call this method once. Each call subscribes the handler again, and two subscriptions
            // would make a single click run its action twice.
            aSM.CellClick += DataGridViewPersons_CellClick;
        }

        private void DataGridViewPersons_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // The double-click work is passed to RunSafe in the same fire-and-forget way as the
            // buttons.
            _ = EventHandlerExtensions.RunSafe(async () => await HandleCellDoubleClickAsync(e));
        }

        private void DataGridViewPersons_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () =>
            {
                // A click on the header row reports RowIndex -1, and it is ignored.
                if (e.RowIndex < 0) return;

                // The column name alone picks the action. Clicks on the data columns match no
                // branch and do nothing.
                var column = aSM.Columns[e.ColumnIndex].Name;
                var row = aSM.Rows[e.RowIndex];
                // The id comes from the hidden id column of the clicked row, not from the current
                // selection.
                long? id = Convert.ToInt64(row.Cells[Texts.شناسه].Value);

                if (id == null) return;

                if (column == Texts.حذف)
                {
                    // The delete only goes ahead when the user answers Yes.
                    var result = CustomMessageBox.Show($"{Texts.آیا_از_حذف_این_شخص_مطمئن_تقوی_میدارید}",
                             Texts.حذف,
                            CustomMessageBoxButtons.YesNo,
                            CustomMessageBoxIcon.Question,
                            aSM.FindForm());

                    if (result == CustomDialogResult.Yes)
                    {
                        await DeletePersonAsync(id.Value);
                    }
                }
                else if (column == Texts.ویرایش)
                {
                    // The edit button only fills the edit fields; nothing is saved until
                    // UpdatePersonAsync runs.
                    await LoadPersonAsync(id.Value);
                }
                else if (column == Texts.چاپ)
                {
                    await PrintPersonAsync(id.Value);
                }
            });
        }

        private static Task<DialogResult> ShowCustomMessageBoxDialog(Form Form)
        {
            // Turns a non-modal Show into an awaitable task that completes with the form's
            // DialogResult once the form closes, so the caller can await it without blocking the
            // UI thread.
            var tcs = new TaskCompletionSource<DialogResult>();

            Form.StartPosition = FormStartPosition.CenterParent;

            void FormClosedHandler(object? sender, FormClosedEventArgs e)
            {
                // The handler unsubscribes itself before completing, so the form holds no
                // reference back to the task source.
                Form!.FormClosed -= FormClosedHandler;
                tcs.TrySetResult(Form.DialogResult);
            }

            Form.FormClosed += FormClosedHandler;

            Form.Show();  // نمایش non-modal

            return tcs.Task;
        }

        private async Task LoadPersonAsync(long personId)
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            // The entity is read without tracking and kept in aRO as a detached snapshot.
            // UpdatePersonAsync fetches a fresh tracked copy by aRO.Id instead of saving this one.
            var person = await dbContext.Persons
                .AsNoTracking()
                .Include(p => p.TaxPayerType)
                .FirstOrDefaultAsync(p => p.Id == personId && p.IsActive);

            // A missing or inactive id shows a warning and leaves the form and aRO exactly as they
            // were.
            if (person == null)
            {
                CustomMessageBox.Show(
                    $"{Texts.شخصی_با_این_شناسه_یافت_تقوی_نشد} {personId}",
                    Texts.هشدار,
                    CustomMessageBoxButtons.OK,
                    CustomMessageBoxIcon.Warning,
                    aSM.FindForm());
                return;
            }

            aRO = person;

            txtFirstName.Text = person.FirstName;
            txtLastName.Text = person.LastName;
            txtFatherName.Text = person.FatherName;
            txtNationalCode.Text = person.NationalId;
            txtPostalCode.Text = person.PostalCode;
            txtEconomicCode.Text = person.TaxCode;
            txtPhoneNumber.Text = person.PhoneNumber;
            txtFax.Text = person.FaxNumber;
            txtCellPhoneNumber.Text = person.MobileNumber;
            txtEmail.Text = person.Email;
            txtWebsite.Text = person.Website;
            txtTelegram.Text = person.SocialMedia;
            txtAddress.Text = person.Address;
            txtDescription.Text = person.Description;

            // The label turns the success colour when a type is set and the warning colour when it
            // is not, and the selection field is set to match either way.
            if(person.TaxPayerType != null)
            {
                _selectedPersonTaxPayerType = person.TaxPayerType;

                labelSelectedTaxPayerType.Text = person.TaxPayerType.Name;
                labelSelectedTaxPayerType.ForeColor = Session.CurrentTheme.SuccessBackColor;
            }
            else
            {
                _selectedPersonTaxPayerType = null;
                labelSelectedTaxPayerType.Text = Texts.تعیین_نشده;
                labelSelectedTaxPayerType.ForeColor = Session.CurrentTheme.WarningBackColor;
            }

            // The birth date is written in yyyy-MM-dd form. When it is null the box keeps its
            // previous text.
            if (person.DateOfBirth != null)
                txtBirthDate.Text = person.DateOfBirth.Value.ToString("yyyy-MM-dd");

            // Each combo is set only when its id is present. A null id leaves the combo on
            // whatever it showed before.
            if (person.ResidenceCountryId != null)
                comboBoxCountry.SelectedValue = person.ResidenceCountryId;

            if (person.ResidenceProvinceId != null)
                comboBoxProvince.SelectedValue = person.ResidenceProvinceId;

            if (person.ResidenceCityId != null)
                comboBoxCity.SelectedValue = person.ResidenceCityId;

            if (person.BirthCountryId != null)
                comboBoxBirthCountry.SelectedValue = person.BirthCountryId;

            if (person.BirthProvinceId != null)
                comboBoxBirthProvince.SelectedValue = person.BirthProvinceId;

            if (person.BirthCityId != null)
                comboBoxBirthCity.SelectedValue = person.BirthCityId;

            // بارگذاری فایل ضمیمه (در صورت وجود)
            await LoadPersonFileAsync(person.ProfilePhotoId);

            // The form is enabled for editing, and then add, new, delete and radioNaghs are turned
            // off while a loaded person is shown.
            EnableForm(true);
            radioNaghs.Enabled = buttonAdd.Enabled = buttonNew.Enabled = buttonDelete.Enabled = false;

            _ = this.ShowAlert(Texts.اطلاعات_شخص_بارگذاری_تقوی_شد, AlertType.Info);
        }


        private async Task UpdatePersonAsync()
        {
            // Nothing is saved unless a person was loaded first through LoadPersonAsync.
            if (aRO == null) return;

            using var dbContext = _dbContextFactory.CreateDbContext();

            // The person is fetched again with tracking so that the changes below are saved to it.
            var person = await dbContext.Persons
                .FirstOrDefaultAsync(p => p.Id == aRO.Id && p.IsActive);

            if (person == null)
            {
                CustomMessageBox.Show($"{Texts.شخص_یافت_تقوی_نشد}",
                              Texts.خطا,
                              buttons: CustomMessageBoxButtons.OK,
                              icon: CustomMessageBoxIcon.Error,
                              parentForm: this.FindForm());
                return;
            }

            // Every text field is trimmed, so an empty box is stored as an empty string, not as
            // null.
            person.FirstName = txtFirstName.Text.Trim();
            person.LastName = txtLastName.Text.Trim();
            person.FatherName = txtFatherName.Text.Trim();
            person.NationalId = txtNationalCode.Text.Trim();
            person.PostalCode = txtPostalCode.Text.Trim();
            person.TaxCode = txtEconomicCode.Text.Trim();
            person.PhoneNumber = txtPhoneNumber.Text.Trim();
            person.FaxNumber = txtFax.Text.Trim();
            person.MobileNumber = txtCellPhoneNumber.Text.Trim();
            person.Email = txtEmail.Text.Trim();
            person.Website = txtWebsite.Text.Trim();
            person.SocialMedia = txtTelegram.Text.Trim();
            person.Address = txtAddress.Text.Trim();
            person.Description = txtDescription.Text.Trim();
            person.IsHuman = radioHaghighi.Checked;

            // The location ids come from the id fields, not from the combos, so a value cleared by
            // a clear button is saved as 0.
            person.ResidenceCountryId = aRS;
            person.ResidenceProvinceId = aRs;
            person.ResidenceCityId = aRT;
            person.BirthCountryId = aRt;
            person.BirthProvinceId = aRU;
            person.BirthCityId = _selectedBirthCityId;

            // The completed mask text is written back into the box before it is validated.
            txtBirthDate.Text = MaskedTextBoxHelper.GetCompleteMaskedDate(txtBirthDate);
            
            // DateOfBirth is changed only when the text passes the check; otherwise the stored
            // date is kept.
            if (DateTimeHelper.IsValidGregorianDate(txtBirthDate.Text))
            {
                person.DateOfBirth = DateTimeHelper
                    .ConvertPersianToGregorian(txtBirthDate.Text)!.ToDBDateTime();
            }

            // If no type is selected, the stored TaxPayerTypeId is kept unless it was cleared.
            if (_selectedPersonTaxPayerType != null)
            {
                person.TaxPayerTypeId = _selectedPersonTaxPayerType.Id;
            }
            else if (aRO.TaxPayerTypeId == null)
            {
                person.TaxPayerTypeId = null;
            }

            // Update marks every property of the entity as modified, so all columns are written.
            dbContext.Persons.Update(person);
            await dbContext.SaveChangesAsync();

            // A new image exists only after BtnAddPicture_Click set aRQ. When aRr holds an id,
            // that file row is deleted before the new image is stored.
            if (aRQ != null)
            {
                if (aRr != null)
                {
                    await DeleteOldImageAsync(aRr.Value);
                }

                // The stored bytes are the PNG-encoded aRR, and "image.png" is used as the name
                // when no file name was kept.
                await SavePersonImageAsync(person.Id, aRR!, aRq ?? "image.png");
            }

            CustomMessageBox.Show($"{Texts.اطلاعات_شخص_با_موفقیت_ویرایش_تقوی_شد}",
                           Texts.موفقیت,
                           buttons: CustomMessageBoxButtons.OK,
                           icon: CustomMessageBoxIcon.Information,
                           parentForm: this.FindForm());

            // The form is cleared and the grid reloaded after the success message, so the grid
            // shows the saved values.
            ClearForm();
            await LoadData();
            aSM.RefreshBackColor();
        }

        private async Task SavePersonImageAsync(long personId, byte[] imageData, string imageName)
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            // Extension is taken from the name and lower-cased, so "photo.JPG" gives "jpg".
            // ContentType is always image/png because the picked image was re-encoded to PNG.
            // UpdatedBy falls back to "system" when no user is signed in.
            var fileEntity = new Belvivex.Core.Data.Models.Files
            {
                FileName = imageName,
                ImageData = imageData,
                CreatedAt = DateTimeHelper.GetRawTehranTimeFromUTC(),
                UpdatedAt = DateTimeHelper.GetRawTehranTimeFromUTC(),
                UpdatedBy = Session.CurrentUser?.FirstName ?? "system",
                Extension = Path.GetExtension(imageName)?.TrimStart('.').ToLowerInvariant(),
                ContentType = "image/png",
                Purpose = "PersonalImage",
                Size = imageData.LongLength,
                IsActive = true
            };

            dbContext.Files.Add(fileEntity);
            // The file row is saved first so its database-generated Id exists before the person is
            // pointed at it. If the person is not found, the file row stays saved but unlinked.
            await dbContext.SaveChangesAsync();

            var person = await dbContext.Persons
                .FirstOrDefaultAsync(p => p.Id == personId);

            if (person != null)
            {
                person.ProfilePhotoId = fileEntity.Id;
                dbContext.Persons.Update(person);
                await dbContext.SaveChangesAsync();
            }
        }

        private async Task DeleteOldImageAsync(long photoId)
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            // The file row is removed outright. A missing id does nothing, and the person's
            // ProfilePhotoId is left for SavePersonImageAsync to replace.
            var fileEntity = await dbContext.Files
                .FirstOrDefaultAsync(f => f.Id == photoId);

            if (fileEntity != null)
            {
                dbContext.Files.Remove(fileEntity);
                await dbContext.SaveChangesAsync();
            }
        }

        private async Task DeletePersonAsync(long personId)
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            // The lookup does not filter on IsActive, so an already inactive person is found and
            // processed again.
            var person = await dbContext.Persons
                .FirstOrDefaultAsync(p => p.Id == personId);

            if (person == null)
            {
                CustomMessageBox.Show($"{Texts.شخص_یافت_تقوی_نشد}",
                                Texts.خطا,
                                buttons: CustomMessageBoxButtons.OK,
                                icon: CustomMessageBoxIcon.Error,
                                parentForm: this.FindForm());
                return;
            }

            // The delete is soft: the row stays in the table and only drops out of the IsActive
            // queries.
            person.IsActive = false;
            // The existing description is replaced by the deletion note, so its earlier text is
            // lost.
            person.Description = $"{Texts.حذف_شده_در}: {DateTimeHelper.GetRawTehranTimeFromUTC()}";

            dbContext.Persons.Update(person);
            await dbContext.SaveChangesAsync();

            CustomMessageBox.Show($"{Texts.شخص_با_موفقیت_حذف_تقوی_شد}",
                               Texts.موفقیت,
                               buttons: CustomMessageBoxButtons.OK,
                               icon: CustomMessageBoxIcon.Information,
                               parentForm: this.FindForm());

            // The grid is reloaded so the deactivated person disappears from the list.
            await LoadData();
            aSM.RefreshBackColor();
        }

        private async Task PrintPersonAsync(long personId)
        {
            await Task.Delay(1);
        }

        private async Task LoadPersonTaxTypeIdAsync(long taxPayerTypeId)
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            // Only an active type with this id is accepted; otherwise a warning is shown and
            // nothing changes.
            var taxPayerType = await dbContext.TaxPayerTypes
                .AsNoTracking()
                .FirstOrDefaultAsync(p => p.Id == taxPayerTypeId && p.IsActive);

            if (taxPayerType == null)
            {
                CustomMessageBox.Show(
                    $"{Texts.شخصی_با_این_شناسه_یافت_تقوی_نشد} {taxPayerTypeId}",
                    Texts.هشدار,
                    CustomMessageBoxButtons.OK,
                    CustomMessageBoxIcon.Warning,
                    aSM.FindForm());
                return;
            }

            // This fills _selectedPersonTaxPayerTypeId and the id box, not
            // _selectedPersonTaxPayerType, which is the field UpdatePersonAsync reads.
            _selectedPersonTaxPayerTypeId = taxPayerType.Id;
            textBoxPersonTaxTypeId.Text = taxPayerType.Id.ToString();
            labelSelectedTaxPayerType.Text = taxPayerType.Name;
        }

        private async Task LoadCountriesAsync()
        {
            using var dbContext = _dbContextFactory.CreateDbContext();

            // Only active countries are loaded, sorted by name. The same list object is bound to
            // both the residence and the birth country combos.
            var countries = await dbContext.Countries
                .AsNoTracking()
                .Where(c => c.IsActive)
                .OrderBy(c => c.Name)
                .ToListAsync();

            comboBoxCountry.DataSource = countries;
            comboBoxCountry.DisplayMember = "Name";
            comboBoxCountry.ValueMember = "Id";

            comboBoxBirthCountry.DataSource = countries;
            comboBoxBirthCountry.DisplayMember = "Name";
            comboBoxBirthCountry.ValueMember = "Id";
        }

        #region Image Handling Methods

        private void BtnAddPicture_Click(object? sender, EventArgs e)
        {
            // The filter offers all supported image types together and then each type on its own.
            using var openFileDialog = new OpenFileDialog
            {
                Filter = $"{Texts.تصاویر}|*.jpg;*.jpeg;*.png;*.bmp;*.gif|HJpegs (*.jpg)|*.jpg|Jpegs (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|Bitmap Files (*.bmp)|*.bmp|GIF Files (*.gif)|*.gif"
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                // The previous image and its fields are released before the new file is read.
                ClearImage();
                aRq = Path.GetFileName(openFileDialog.FileName);

                // Image.FromFile keeps the file open, so the image is disposed as soon as the
                // copies below exist and the file is not held.
                using (var tempImage = Image.FromFile(openFileDialog.FileName))
                using (var ms = new MemoryStream())
                {
                    // Whatever the source format, the bytes kept in aRR are PNG, which is why
                    // SavePersonImageAsync stores image/png.
                    tempImage.Save(ms, ImageFormat.Png);
                    aRR = ms.ToArray();

                    // aRQ and the picture box each get their own Bitmap copy, so disposing one in
                    // ClearImage does not affect the other.
                    aRQ = new Bitmap(tempImage);
                    aSL.Image = new Bitmap(aRQ);
                    aSL.SizeMode = PictureBoxSizeMode.Zoom;
                    // aRr is set to null, so UpdatePersonAsync deletes no old file for this image.
                    aRr = null;
                }
            }
            catch (Exception ex)
            {
                // Any read or decode failure is shown with the exception message added to the
                // error text.
                CustomMessageBox.Show($"{Texts.خطا_در_بارگیری_تصویر}{ex.Message}",
                                Texts.خطا,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        private void BtnChangePicture_Click(object? sender, EventArgs e)
        {
            // Changing a picture uses the same flow as adding one, and that flow clears the old
            // image first.
            BtnAddPicture_Click(sender, e);
        }

        private void ClearImage()
        {
            // Each image is disposed before its reference is dropped, so GDI resources are
            // released at once.
            aSL.Image?.Dispose();
            aSL.Image = null;

            aRQ?.Dispose();
            aRQ = null;
            aRR = null;
            aRq = null;
            aRr = null;
        }

        #endregion

        #region Reporting Methods

        private void BtnReportByArea_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () =>
            {
            });
        }

        #endregion

        private void BtnSearch_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () =>
            {
                // The search reloads the full active list; no filter is applied here.
                await LoadData();
                _ = this.ShowAlert(Texts.لیست_اشخاص_به_روز_شد, AlertType.Info);

            });
        }

        private void BtnNew_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () =>
            {
                // The form is enabled and cleared before the question is shown, so the defaults
                // below go into an empty form.
                EnableForm(true);
                ClearForm();

                var dlg = CustomMessageBox.Show(
                    $"{Texts.کالا_جدید}",
                    $"{Texts.سوال}",
                    buttons: CustomMessageBoxButtons.YesNo,
                    icon: CustomMessageBoxIcon.Question,
                    parentForm: this.FindForm(),
                    GetSessionSoundBytes().notific);

                if (dlg == CustomDialogResult.Yes)
                {

                    // A Yes answer opens another FrmPerson without a modal loop and waits here
                    // until that window closes before the defaults are applied.
                    var form = new FrmPerson(_dbContextFactory);
                    var result = await ShowCustomMessageBoxDialog(form);

                }

                // The default country, province and city are looked up by name, each one scoped by
                // the id found before it, and the same three values are used for both residence
                // and birth.
                int countryIran = await GetCountryId(Texts.ایران);
                int provinceCenter = await GetProvinceId(Texts.استان_تهران, countryIran);
                int city34 = await GetCityId(Texts.شهر_تهران, provinceCenter);

                comboBoxCountry.SelectedValue = (long)countryIran;
                comboBoxProvince.SelectedValue = (long)provinceCenter;
                comboBoxCity.SelectedValue = (long)city34;

                comboBoxBirthCountry.SelectedValue = (long)countryIran;
                comboBoxBirthProvince.SelectedValue = (long)provinceCenter;
                comboBoxBirthCity.SelectedValue = (long)city34;

                // The default tax payer type is found by name. The label is updated only when that
                // type exists.
                int prsId = await _taxPayerTypeRepository.GetIdByNameAsync(Texts.اشخاص_متفرقه_ساکن_داخل);
                _selectedPersonTaxPayerType = await _taxPayerTypeRepository.GetByIdAsync(prsId);
                if (_selectedPersonTaxPayerType != null)
                {
                    labelSelectedTaxPayerType.ForeColor = Session.CurrentTheme.SuccessBackColor;
                    labelSelectedTaxPayerType.Text = _selectedPersonTaxPayerType.Name;
                }
                txtBirthDateClear();
            });
        }

        protected override void Dispose(bool disposing)
        {
            // aRV is disposed only during an explicit dispose and only when it was created, before
            // the base form releases its own resources.
            if (disposing && aRV != null)
            {
                aRV.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
