/*
 * Saves the person being edited on the form. After validation, one database transaction either
 * updates the stored row or inserts a new one, and commits. Only after that commit is a pending
 * picture stored, through its own context. SavePersonAsync reports success as a bool, and
 * SaveAndCloseAsync wraps it with a confirmation prompt, button disabling and closing the form.
 * Errors surface as message boxes instead of propagating to the caller.
 */
using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Properties;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPerson : BaseForm
    {
        /// <summary>
        /// Returns false on failed validation, forbidden input, a missing stored row, an age of
        /// zero or any caught exception, and returns true only after the commit.
        /// </summary>
        private async Task<bool> SavePersonAsync()
        {
            if (!ValidateRequiredFields())
                return false;

            // مدیریت تصویر هنگام ذخیره (ماژول مجزا)
            byte[] tempImageData = null;
            string tempImageName = null;
            bool needImageUpdate = false;

            // The pending picture is captured before the transaction because it is written only
            // after the person row is committed and has a key. Its name may still be null.
            if ((_personImageData != null))
            {
                tempImageData = _personImageData;
                tempImageName = _personImageName;
                needImageUpdate = true;
            }

            try
            {
                // Each save uses a fresh context, so no tracked state carries over between
                // attempts.
                using (DBContext Db = _dbContextFactory.CreateDbContext())
                {
                    await using (var transaction = await Db.Database.BeginTransactionAsync())
                    {
                        // The two-minute timeout covers every command this context sends inside
                        // the transaction.
                        Db.Database.SetCommandTimeout(TimeSpan.FromMinutes(2)); // ← Timeout 2 دقیقه
                        FillPersonFromForm();
                        // بررسی ورودی‌های غیرمجاز
                        if (!CheckForbiddenInputs())
                        {
                            await transaction.RollbackAsync();
                            return false;
                        }

                        // Updates need edit mode and a positive Id. Any other case goes to the
                        // insert branch.
                        if (!_isNewMode && _person.Id > 0)
                        {
                            Persons existingPerson = await Db.Persons.FirstOrDefaultAsync(p => p.Id == _person.Id);
                            if (existingPerson == null)
                            {
                                CustomMessageBox.Show(Resources.aRp, Resources.aRs, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }

                            // SetValues copies every matching property from the form's copy,
                            // including UpdateVersion, so the increment starts from that copy; for
                            // example, 3 on the form becomes 4. Then _person is swapped for the
                            // tracked row so the later steps use it.
                            Db.Entry(existingPerson).CurrentValues.SetValues(_person);
                            existingPerson.UpdatedBy = Session.Current.UserId;
                            existingPerson.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(Db);
                            existingPerson.UpdateVersion++;
                            Db.Entry(existingPerson).State = EntityState.Modified;
                            _person = existingPerson;
                        }
                        else
                        {
                            // Id is reset to 0 so the database assigns the key on insert.
                            _person.Id = 0;
                            _person.InsertedBy =  Session.Current.UserId;
                            _person.InsertServerDateTime = DateTimeHelper.GetServerDateTime(Db);
                            _person.UpdateVersion = 1;
                            _person.UniqueId = Guid.NewGuid();
                            await Db.Persons.AddAsync(_person);
                        }

                        // قدم اول: ذخیره پایه فرد (با ID)
                        await Db.SaveChangesAsync();

                        // Runs after the first SaveChangesAsync because the first save is what
                        // gives a new person its generated Id.
                        await UpdateNationalCodeLengthFlag(Db, _person.Id);

                        // Age is computed only for new persons. A zero result rolls back the whole
                        // insert, including the flag update above.
                        if (_isNewMode)
                        {
                            var age = await CalculateAndUpdateAgeAsync(Db, _person.Id);

                            if (age == 0)
                            {
                                await transaction.RollbackAsync();
                                return false;
                            }

                            // The second save stays inside the same transaction, so the age
                            // changes commit together with the insert.
                            await Db.SaveChangesAsync();

                        }

                        await transaction.CommitAsync();

                        // The picture is stored outside the committed transaction. If it fails,
                        // the person row stays and SavePersonAsync still returns true, because
                        // SavePersonImage catches its own errors.
                        if (needImageUpdate && _person.Id > 0)
                        {
                            await SavePersonImage(_person.Id, tempImageData, tempImageName);
                        }

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any inner exception message is appended on a new line after the outer one.
                string errorMessage = ex.Message;
                if (ex.InnerException != null)
                    errorMessage += "\n" + ex.InnerException.Message;
                CustomMessageBox.Show(String.Concat(Resources.aLV, errorMessage), Resources.aRs, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The form closes with OK only when the save returns true. Otherwise it stays open, and
        /// the finally block re-enables the button in either case.
        /// </summary>
        private async Task SaveAndCloseAsync()
        {
            if (DialogHelper.ShowQuestion(Resources.aPC, Resources.aRz))
            {
                btnSave.Enabled = false;
                try
                {
                    if (await SavePersonAsync())
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
                finally
                {
                    btnSave.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The new picture becomes the default only when the person has no stored pictures yet.
        /// After the insert, the pending image fields are cleared and the picture views are
        /// reloaded. Failures are logged and shown as a warning, not rethrown.
        /// </summary>
        private async Task SavePersonImage(long personId, byte[] imageData, string imageName)
        {
            try
            {
                using (DBContext db = _dbContextFactory.CreateDbContext())
                {
                    db.Database.SetCommandTimeout(TimeSpan.FromMinutes(2));
                    var hasImages = await db.PersonsImages.AnyAsync(p => p.PersonId == personId);

                    // --- بخش ثبت تصویر ---
                    PersonsImages personImage = new PersonsImages()
                    {
                        PersonId = personId,
                        PersonImage = imageData,
                        ImageName = imageName,
                        Description = $"{Resources.Type}{DateTimeHelper.GetCurrentPersianDate()}",
                        IsDefaultImage = !hasImages,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTimeHelper.GetServerDateTime(db),
                        UpdateVersion = 1,
                        UniqueId = Guid.NewGuid()
                    };

                    db.PersonsImages.Add(personImage);
                    await db.SaveChangesAsync();

                    // پاک کردن تصویر فعلی
                    _personImageData = null;
                    _personImageName = null;
                    // The reloads run after the pending fields are cleared, so the displayed
                    // picture and grid come from the stored rows.
                    await ReloadPersonImageAsync();
                    await ReloadPersonImagesGridAsync();

                    CustomMessageBox.Show(Resources.aPZ, Resources.aRR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Logger.AppLogger.LogError(ex);
                CustomMessageBox.Show(Resources.aRS, Resources.aRT, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs SaveCurrentAsync through ButtonHelper.RunFullLockAsync with btnSave.
        /// </summary>
        private async Task SaveWithLockAsync() => await ButtonHelper.RunFullLockAsync(btnSave, SaveCurrentAsync);
    }
}
