/*
 * Loads the person form's data. LoadDataAsync either builds a new unsaved Persons record or
 * fetches the existing one by _idPrs with its float account type, province and references. Both
 * paths set the window title and can fill _defaultFloatAccountTypeId and the btnFloatAccountTypes
 * caption. LoadImageAsync clears the picture, then shows the stored default image only once person
 * holds a saved record with a nonzero Id.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPerson : BaseForm
    {
        private async Task LoadDataAsync()
        {
            // _isNewPerson picks between creating a blank record and loading an existing one by
            // _idPrs.
            if (_isNewPerson)
                await InitializeNewPersonAsync();
            else
                await LoadPersonAsync();
        }

        private async Task InitializeNewPersonAsync()
        {
            Text = AppTextConstant.Loading;

            // Every code is pulled into memory so the numeric parsing below runs in LINQ to
            // Objects.
            var codes = await _context.Persons.Select(x => x.Code).ToListAsync();
            // Codes that do not parse as whole numbers count as 0, and so does an empty table,
            // so the next code is 1. For example, a numeric maximum of 42 gives 43.
            long nextCode = codes.Select(c => long.TryParse(c, out long val) ? val : 0).DefaultIfEmpty(0).Max() + 1;
            string code = nextCode.ToString(CustomFormat.GeneralIntegerFormat);

            // The type with code "P" fills the default id and btnFloatAccountTypes, while the
            // "LOCAL01" type below fills the record and the separate btnFloatAccountType.
            var floatAccountType = await _context.FloatAccountTypes.FirstOrDefaultAsync(x => x.Code == "P");

            if (floatAccountType != null)
            {
                _defaultFloatAccountTypeId = floatAccountType.Id;
                btnFloatAccountTypes.Text = floatAccountType.Name;
            }

            var floatAccountTypes = await _context.FloatAccountTypes.FirstOrDefaultAsync(x => x.Code == "LOCAL01");

            // SortIndex is one past the current maximum, or 1 on an empty table.
            // FloatAccountTypeId falls back to 0 when no "LOCAL01" type exists. The record is only
            // built here and is not added to the context.
            person = new Persons
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                Code = code.ToString(),
                Name = AppTextConstant.NewCustomer,
                IsActive = true,
                Description = string.Empty,
                DocDate = DateTime.Now,
                SortIndex = await _context.Persons.AnyAsync() ? await _context.Persons.MaxAsync(x => x.SortIndex) + 1 : 1,
                PersonReferences = [],
                UniqueId = Guid.NewGuid(),
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTime.Now,
                UpdateVersion = 1,
                FloatAccountTypeId = floatAccountTypes?.Id ?? 0,
            };

            if (floatAccountTypes != null)
                btnFloatAccountType.Text = floatAccountTypes.Name;
        }

        private async Task LoadPersonAsync()
        {
            // The edit path assumes _idPrs has a value; the null-forgiving operator only silences
            // the warning.
            person = await _context.Persons
                .Include(x => x.FloatAccountType)
                .Include(x => x.Province)
                .Include(x => x.PersonReferences)
                .FirstOrDefaultAsync(x => x.Id == _idPrs!.Value);

            // A missing record shows an error and closes the form before the title is set.
            if (person == null)
            {
                CustomMessageBox.Show(AppTextConstant.UpdationFailedPersonMissing, AppTextConstant.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            Text = AppTextConstant.Updating + person.Name;

            if (person.FloatAccountType != null)
            {
                // The parent of the person's own float account type plays the role that "P" plays
                // for a new person. The cast lets Id be compared with the nullable ParentId.
                var floatAccountType = await _context.FloatAccountTypes.FirstOrDefaultAsync(x => (long?)x.Id == person.FloatAccountType.ParentId);
                if (floatAccountType != null)
                {
                    _defaultFloatAccountTypeId = floatAccountType.Id;
                    btnFloatAccountTypes.Text = floatAccountType.Name;
                }
            }
        }

        private async Task LoadImageAsync()
        {
            // Clearing first stops an earlier image from staying on screen when this person has
            // none.
            ResetImage();

            // An Id of 0 means the record is not saved yet, so no image can exist.
            if (person == null || person.Id == 0)
                return;

            var personsImages = await _personsImagesService.GetDefaultImageAsync(person.Id);
            if (personsImages?.PersonImage != null && personsImages.PersonImage.Length > 0)
            {
                try
                {
                    using var ms = new MemoryStream(personsImages.PersonImage);
                    _pictureData = new Bitmap(ms);
                    // The picture box gets its own Bitmap built from _pictureData, so it does not
                    // share that object.
                    pbImage.Image = new Bitmap(_pictureData);
                    pbImage.SizeMode = PictureBoxSizeMode.Zoom;
                    _idPersonsImages = personsImages.Id;
                }
                catch (Exception ex)
                {
                    // If decoding fails, the error is logged and the box stays empty, and
                    // _idPersonsImages is not set.
                    AppLogger.LogError(ex);
                    pbImage.Image = null;
                }
            }
        }
    }
}
