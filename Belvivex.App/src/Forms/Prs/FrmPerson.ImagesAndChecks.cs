/*
 * Handles the person form's image, float-account and validation work: loading and replacing the
 * ID-card, profile and signature images, acting on clicks in the images and float-accounts grids,
 * and checking that the tax file number, card number and mobile are unique. The change handlers
 * and image deletion set FormStatus or reload data, then call SetPage to refresh the group titles.
 * SetFormStatus reads FormStatus to recolour the save button. Float-account edits open
 * FrmFloatAccount and, on an OK result, reload the grid or the float-account tree. Every event
 * handler is async void and catches its own exceptions, logging them and showing the message.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Crm;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPerson : BaseForm
    {
        #region Events
        /// <summary>
        /// Replaces the ID-card image with one picked in the selector; a selection without an image
        /// source leaves the form untouched.
        /// </summary>
        private async void IdCardImageChangeBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var result = ImageSelectorForm.ShowSelector("persons", "IdCard");
                if (result.imageSrc == null) return;

                // Keeps the picked source for saving and swaps the panel's content for the
                // selector's own picture box, so only one preview shows.
                IdCardImage = result.imageSrc;
                IdCardImagePnl.Controls.Clear();
                IdCardImagePnl.Controls.Add(result.pictureBox);

                // Copies the selector's not-member flag to the checkbox, assigning only when the
                // two differ.
                if (chkIdCardNotMember.Checked != result.notMember)
                    chkIdCardNotMember.Checked = result.notMember;

                // Any new image marks the form as an unsaved draft before the titles refresh.
                FormStatus = BusinessStatuses.Draft;
                await SetPage();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }

        /// <summary>
        /// Load order matters: data first, then the Id label style, the status colours and last the
        /// images, because RefreshImagesAsync needs CurrentPerson with a positive Id.
        /// </summary>
        private async void FrmPerson_Load(object sender, EventArgs e)
        {
            try
            {
                await LoadDataAsync();

                PreserveControlStyle.PreserveStyle(lblId, true);
                lblId.BackColor = Session.CurrentTheme.WarningBackColor;

                SetFormStatus();
                await RefreshImagesAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }

        /// <summary>
        /// Images load only for a saved person (Id &gt; 0) on a form that shows images; a new
        /// person or a _noImages form skips the server calls. Each loader catches its own errors,
        /// so one failed image still lets the later ones load.
        /// </summary>
        private async Task RefreshImagesAsync()
        {
            if (!_noImages && CurrentPerson != null && CurrentPerson.Id > 0)
            {
                await LoadIdCardImage();
                await LoadProfileImage();
                await LoadSignatureImage();
            }
        }

        /// <summary>
        /// Same flow as the ID-card handler, for the profile image, with no not-member flag.
        /// </summary>
        private async void ProfileImageChangeBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var result = ImageSelectorForm.ShowSelector("persons", "Profile");
                if (result.imageSrc == null) return;

                ProfileImage = result.imageSrc;
                ProfileImagePnl.Controls.Clear();
                ProfileImagePnl.Controls.Add(result.pictureBox);

                FormStatus = BusinessStatuses.Draft;
                await SetPage();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }
        /// <summary>
        /// Same flow again, for the signature image, under the "Signture" key.
        /// </summary>
        private async void SigntureImageChangeBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var result = ImageSelectorForm.ShowSelector("persons", "Signture");
                if (result.imageSrc == null) return;

                SigntureImage = result.imageSrc;
                SigntureImagePnl.Controls.Clear();
                SigntureImagePnl.Controls.Add(result.pictureBox);

                FormStatus = BusinessStatuses.Draft;
                await SetPage();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }

        /// <summary>
        /// Deletes only when a person is loaded and the user confirms; the data and titles are
        /// reloaded only when the service reports success.
        /// </summary>
        private async Task DeleteImageAsync(long imageId)
        {
            if (CurrentPerson is not null && DialogHelper.ShowQuestion(Traslator.Delete, Traslator.AreYouSure))
            {
                bool result = await _personService.DeleteImageAsync(imageId, CurrentPerson.Id);
                if (!result) return;
                await ReloadData();
                await SetPage();
            }
        }

        /// <summary>
        /// Dispatches a click in the images grid by column name, using the row's Id cell as the
        /// image id.
        /// </summary>
        private async Task HandleImagesCellClickAsync(DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row, and a row with an empty Id cell has no stored
            // image, so both are ignored.
            if (e.RowIndex < 0) return;

            var row = dtgvImages.Rows[e.RowIndex];
            if (row.Cells[PersonFormConstants.ColId].Value == null) return;

            var imageId = Convert.ToInt64(row.Cells[PersonFormConstants.ColId].Value);
            var columnName = dtgvImages.Columns[e.ColumnIndex].Name;

            if (columnName == PersonFormConstants.ColSetMain)
            {
                // Set-main only acts when the IsMain cell has a value and it is false; clicking on
                // the current main image, or on a row with no IsMain value, does nothing.
                if (row.Cells[PersonFormConstants.ColIsMain].Value != null && !Convert.ToBoolean(row.Cells[PersonFormConstants.ColIsMain].Value))
                    await SetMainImageAsync(imageId);
            }
            else if (columnName == PersonFormConstants.ColShow)
            {
                await ShowImageAsync(imageId);
            }
            else if (columnName == PersonFormConstants.ColDelete)
            {
                await DeleteImageAsync(imageId);
            }
        }

        /// <summary>
        /// Dispatches a click in the float-accounts grid by column index: the edit column opens the
        /// account form, the balance column opens the balance form.
        /// </summary>
        private async Task HandleFloatAccountsCellClickAsync(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            var row = dtgvFloatAccounts.Rows[e.RowIndex];
            if (row.Cells[PersonFormConstants.ColId].Value == null) return;

            var accountId = Convert.ToInt64(row.Cells[PersonFormConstants.ColId].Value);

            // If the named column is missing, ?.Index gives null, the comparison is false and the
            // click falls through.
            if (e.ColumnIndex == dtgvFloatAccounts.Columns[PersonFormConstants.ColEditFloatAccount]?.Index)
            {
                await OpenFloatAccountsAsync(accountId);
            }
            else if (e.ColumnIndex == dtgvFloatAccounts.Columns[PersonFormConstants.ColBalanceAccount]?.Index)
            {
                await OpenFinancialGeneralEntryForm(accountId);
            }
        }
        #endregion Events
        #region Load

        /// <summary>
        /// بارگذاری تصویر کارت شناسایی در آبجکت ImageSrcObject
        /// </summary>
        private async Task LoadIdCardImage()
        {
            // The caption gets a not-member suffix when the checkbox is ticked, e.g. the ID-card
            // label joined by "__" to the not-member label.
            try
            {
                await CreateHelper.TrySetImageFromServerAsync(
               _servOption,
               PersonFormConstants.ImageSubFolder,
               PersonFormConstants.IdCardImage,
               CurrentPerson?.IdCardImage,
               new ImageSourceObject(location: IdCardImagePnl),
               chkIdCardNotMember.Checked ? $"{Traslator.IdCard}__{Traslator.NotMember}" : Traslator.IdCard
           );
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }

        /// <summary>
        /// Loads the signature image into its panel, with the signature label as caption.
        /// </summary>
        private async Task LoadSignatureImage()
        {
            try
            {
                await CreateHelper.TrySetImageFromServerAsync(
              _servOption,
              PersonFormConstants.ImageSubFolder,
              PersonFormConstants.SignatureImage,
              CurrentPerson?.SigntureImage,
              new ImageSourceObject(location: SigntureImagePnl),
              Traslator.Signture
          );
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }
        /// <summary>
        /// Loads the profile image into its panel, with the profile label as caption.
        /// </summary>
        private async Task LoadProfileImage()
        {
            try
            {
                await CreateHelper.TrySetImageFromServerAsync(
               _servOption,
               PersonFormConstants.ImageSubFolder,
               PersonFormConstants.ProfileImage,
               CurrentPerson?.ProfileImage,
               new ImageSourceObject(location: ProfileImagePnl),
               Traslator.Profile
           );
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }
        #endregion Load

        /// <summary>
        /// Reads the account with a short-lived context and shows an error when the id matches
        /// nothing.
        /// </summary>
        private async Task OpenFloatAccountsAsync(long PersonFloatAccountId)
        {
            using var _context = _dbContextFactory.CreateDbContext();
            var FloatAccounts = await _context.FloatAccounts.FirstOrDefaultAsync(x => x.Id == PersonFloatAccountId);

            if (FloatAccounts == null)
            {
                CustomMessageBox.Show(Traslator.AccountInfoCannotBeRead, Traslator.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The form is shown modelessly through WaitClose, so this method resumes only after it
            // closes, and the context stays open until then.
            var frm = new Acc.AccDefinitions.FrmFloatAccount(FloatAccounts, _dbContextFactory, false, false);

            // Only an OK result reloads the grid; cancelling keeps the current rows.
            if (await WaitClose(frm) == DialogResult.OK)
            {
                await C_dtgvFloatAccounts();
            }
        }

        /// <summary>
        /// EndEdit first commits a pending cell edit so the current row's "V_Id" value is up to
        /// date before it is read.
        /// </summary>
        private async void btnEditFloat_Click(object sender, EventArgs e)
        {
            dtgvFloatAccounts?.EndEdit();

            // The null-conditional chain skips a missing grid, no current row or an empty Id cell.
            if (dtgvFloatAccounts?.CurrentRow?.Cells["V_Id"].Value != null)
            {
                var accountId = Convert.ToInt64(dtgvFloatAccounts.CurrentRow.Cells["V_Id"].Value);
                await OpenFloatAccountsAsync(accountId);
            }
        }

        /// <summary>
        /// Opens the same account form with only the account and context factory, and on OK
        /// rebuilds the float-accounts tree instead of the grid.
        /// </summary>
        private async Task OpenFinancialGeneralEntryForm(long BalanceAccountId)
        {
            using var _context = _dbContextFactory.CreateDbContext();

            var BalanceAccount = await _context.FloatAccounts.FirstOrDefaultAsync(x => x.Id == BalanceAccountId);

            if (BalanceAccount == null)
            {
                CustomMessageBox.Show(Traslator.AccountInfoCannotBeRead, Traslator.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var frm = new Acc.AccDefinitions.FrmFloatAccount(BalanceAccount, _dbContextFactory);
            // Unlike OpenFloatAccountsAsync, this shows the form modally, blocking the rest of the
            // UI until it closes.
            var result = frm.ShowDialog();

            if (result == DialogResult.OK)
            {
                await FillTreeViewFloatAccounts(cmbTreeViewFloatAccounts);
            }
        }

        /// <summary>
        /// Rebuilds the float-accounts grid for _personId, keeping the grid's existing column
        /// setup.
        /// </summary>
        private async Task C_dtgvFloatAccounts()
        {
            try
            {
                // A single AND filter on PersonId equal to _personId, with the account type
                // included for the type column.
                var query = new Core.Data.Queries.GetQuery<FloatAccounts>(ParamRemove: true, Include: nameof(FloatAccounts.FloatAccountType), Filteration:
                                    new List<Core.Data.Queries.Filteration>()
                                    {
                                                new Core.Data.Queries.Filteration()
                                                {
                                                    Field = "PersonId",
                                                    Filter = _personId.ToString(),
                                                    Operation = Core.Data.Queries.WhereOperation.Equal,
                                                    Type = Core.Data.Queries.JoinType.And
                                                }
                                    }
                    );

                var dtoFloatAccounts = await _personService.GetItemsByPersonIdAsync(query);
                var FloatAccountsList = dtoFloatAccounts.Data;

                // RefreshCombo goes in as a callback so the helper can rebuild the type combo
                // column alongside the data.
                await AppWinHelper.UpdateDataGridPreservingColumnsAsync(dtgvFloatAccounts, FloatAccountsList, RefreshCombo);

                // Id and PersonId stay in the data for lookups but are hidden; each is checked
                // first because the columns may not exist.
                if (dtgvFloatAccounts.Columns[PersonFormConstants.ColId] != null) dtgvFloatAccounts.Columns[PersonFormConstants.ColId].Visible = false;
                if (dtgvFloatAccounts.Columns[PersonFormConstants.ColPersonId] != null) dtgvFloatAccounts.Columns[PersonFormConstants.ColPersonId].Visible = false;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                CustomMessageBox.Show(ex.Message, Traslator.Error);
            }
        }

        /// <summary>
        /// Turns a modeless form's FormClosed event into an awaitable DialogResult, so callers can
        /// await it without ShowDialog.
        /// </summary>
        private static async Task<DialogResult> WaitClose(Form form)
        {
            var tcs = new TaskCompletionSource<DialogResult>();

            form.FormClosed += (s, e) =>
            {
                // TrySetResult ignores any later completion instead of throwing, so only the first
                // close sets the result.
                tcs.TrySetResult(form.DialogResult);
            };

            form.Show();
            return await tcs.Task;
        }

        #region Data Source
        /// <summary>
        /// Fills the float-account-type combo column with a fresh list of types.
        /// </summary>
        private async Task RefreshCombo()
        {
            await AppWinHelper.AddColumnComboBoxAsync(dtgvFloatAccounts, PersonFormConstants.ColFloatAccountType, [.. await LoadFloatAccountType()]);
        }

        /// <summary>
        /// Maps each account type to an item whose value is its Id and whose text is NameFa.
        /// </summary>
        private async Task<List<ComboBoxItem<long>>> LoadFloatAccountType()
        {
            var dto = await _floatAccountTypeService.GetListAsync();
            var lstFloatAccountTypes = dto.Data;
            return lstFloatAccountTypes.Select(d => new ComboBoxItem<long>(d.Id, d.NameFa)).ToList();
        }
        #endregion

        #region Validate
        /// <summary>
        /// Returns true when another person already has this tax file number; blank text returns
        /// false with no service call.
        /// </summary>
        private async Task<bool> UniqueTaxFileNumber()
        {
            var txtValue = tbTaxFileNumber.Text;
            if (string.IsNullOrWhiteSpace(txtValue)) return false;

            // A new person has no id, so 0 goes to the service.
            bool isExists = await _personService.UniqueTaxFileNumberAsync(txtValue, CurrentPersonId ?? 0);
            // Clearing first drops the previous error from epNational; the card-number check uses
            // the same provider, so whichever check runs last sets what it shows.
            epNational.Clear();

            if (isExists)
            {
                lblTaxFileNumber.ForeColor = Session.CurrentTheme.ErrorText.HexToColor();
                epNational.SetError(tbTaxFileNumber, Traslator.TaxFileNumberExists);
                // A duplicate forces the Error status, and none of the three checks resets it when
                // the value is unique.
                FormStatus = BusinessStatuses.Error;
            }

            return isExists;
        }

        /// <summary>
        /// Same pattern as the tax-number check, for the ID-card number, reporting through
        /// epNational.
        /// </summary>
        private async Task<bool> UniqueCardNumber()
        {
            var txtValue = tbIdCardNumber.Text;
            if (string.IsNullOrWhiteSpace(txtValue)) return false;

            bool isExists = await _personService.UniqueCardNumberAsync(txtValue, CurrentPersonId ?? 0);
            epNational.Clear();

            if (isExists)
            {
                lblIdCardNumber.ForeColor = Session.CurrentTheme.ErrorText.HexToColor();
                epNational.SetError(tbIdCardNumber, Traslator.NationalIdExists);
                FormStatus = BusinessStatuses.Error;
            }

            return isExists;
        }

        /// <summary>
        /// Same pattern for the mobile number, using its own provider epMobile.
        /// </summary>
        private async Task<bool> UniqueMobile()
        {
            var txtValue = tbMobile.Text;
            if (string.IsNullOrWhiteSpace(txtValue)) return false;

            bool isExists = await _personService.UniqueMobileAsync(txtValue, CurrentPersonId ?? 0);
            epMobile.Clear();

            if (isExists)
            {
                lblMobile.ForeColor = Session.CurrentTheme.ErrorText.HexToColor();
                epMobile.SetError(tbMobile, Traslator.MobileExists);
                FormStatus = BusinessStatuses.Error;
            }

            return isExists;
        }

        #endregion Validate
        #region Others
        /// <summary>
        /// With _noImages the three image panels are hidden; otherwise each group title reads
        /// "choose new" or "change" by whether the saved person already has that image.
        /// </summary>
        private async Task SetPage()
        {
            if (_noImages)
            {
                IdCardImagePnl.Visible = false;
                ProfileImagePnl.Visible = false;
                SigntureImagePnl.Visible = false;
            }
            else if (CurrentPerson is not null && CurrentPerson.Id > 0)
            {
                // For a saved person, each title follows its stored image field, not the image
                // just picked on the form.
                grpIdCardImage.Text = CurrentPerson.IdCardImage == null
                    ? $"{Traslator.ChooseNewImage} {Traslator.IdCard}"
                    : $"{Traslator.ChangeThe} {Traslator.IdCard}";
                grpProfileImage.Text = CurrentPerson.ProfileImage == null
                    ? $"{Traslator.ChooseNewImage} {Traslator.Profile}"
                    : $"{Traslator.ChangeThe} {Traslator.Profile}";
                grpSigntureImage.Text = CurrentPerson.SigntureImage == null
                    ? $"{Traslator.ChooseNewImage} {Traslator.Signture}"
                    : $"{Traslator.ChangeThe} {Traslator.Signture}";
            }
            else
            {
                // A new person has no stored images, so all three titles ask for a new image.
                grpIdCardImage.Text = $"{Traslator.ChooseNewImage} {Traslator.IdCard}";
                grpProfileImage.Text = $"{Traslator.ChooseNewImage} {Traslator.Profile}";
                grpSigntureImage.Text = $"{Traslator.ChooseNewImage} {Traslator.Signture}";
            }
        }

        /// <summary>
        /// Updates the save button's colours for FormStatus, then enables or disables saving by the
        /// core status code; a null code means no core issue.
        /// </summary>
        private void SetFormStatus(CoreStatusCode? coreStatus = null)
        {
            RefreshLogTimer();
            CurrentCoreStatus = coreStatus;

            // --- ۱. مدیریت استاتی و رنگ‌ها (این بخش همیشه باید اجرا شود چون بک‌گراند دکمه همیشه تغییر می‌کند) ---
            var statusKey = BusinessStatuses.GetStatusString(FormStatus).ToLowerInvariant();
            // FormStatus is turned into a lower-case key; when the theme has no entry for it, the
            // "default" colours are used.
            var colors = Session.CurrentTheme.StatusColors.TryGetValue(statusKey, out var cols)
                ? cols
                : Session.CurrentTheme.StatusColors["default"];

            // The first call puts a StatusColorMatch in the button's Tag and preserves its style;
            // later calls change the colours on that object in place and re-apply them.
            if (btnSave.Tag != null && btnSave.Tag is StatusColorMatch btntag)
            {
                btntag.StatusColors = colors;
                PreserveControlStyle.Update(btnSave);
            }
            else
            {
                btnSave.Tag = new StatusColorMatch(colors);
                PreserveControlStyle.PreserveStyle(btnSave);
            }

            // --- ۲. بررسی وضعیت کد انجام کار (با استفاده از دکمه Switch) ---
            switch (coreStatus)
            {
                // An unreadable core status disables saving and shows the start-time error.
                case CoreStatusCode.UnReadable:
                    btnSave.Enabled = false;
                    RoundedMessageBox.Show(Traslator.StartTime_Error, Traslator.Error, RoundedMessageBoxButtons.Ok, RoundedMessageBoxIcon.Error, 500, 300, false, null, null, false, 0);
                    break;

                // An expired status also disables saving, with the registration warning.
                case CoreStatusCode.Expired:
                    btnSave.Enabled = false;
                    RoundedMessageBox.Show($"{Traslator.AppRegistr_Warning}{Environment.NewLine}{Traslator.RootAlarmTime}", Traslator.Warning, RoundedMessageBoxButtons.Ok, RoundedMessageBoxIcon.Error, 500, 300, false, null, null, false, 0);
                    break;

                // With no core status, saving is enabled, and a missing fiscal year only triggers
                // a warning without blocking it.
                case null:
                    btnSave.Enabled = true;
                    if (Session.CurrentUserFiscalYear is null)
                    {
                        RoundedMessageBox.Show(Traslator.NoFiscalYear, Traslator.Warning, RoundedMessageBoxButtons.Ok, RoundedMessageBoxIcon.Warning, 500, 300, false, null, null, false, 0);
                    }
                    break;

                default:
                    // برای سایر کدهای وضعیت که نیاز به پیام یا بلاک خاصی ندارند،
                    // دکمه ذخیره فعال باقی می‌ماند.
                    btnSave.Enabled = true;
                    break;
            }
        }

        #endregion
    }
}
