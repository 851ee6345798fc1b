/*
 * Handles the person form's references grid and its image actions. It builds the grid's columns,
 * attaches the page header's button handlers, saves the edited references and opens an image
 * preview. Saving compares the bound list with the database rows for one person. Rows missing from
 * the list are removed, rows with Id 0 are inserted and the rest are updated, all written in one
 * SaveChangesAsync call. After the image service sets a default image, the image lists are
 * reloaded, but only if the service reports success.
 */
namespace Belvivex.App.Forms.Prs;

using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

public partial class FrmPerson : BaseForm
{
    #region Metod

    private async Task SetAsDefaultImageAsync(long imageId)
    {
        // Without a loaded person there is no owner id to pass, so the call does nothing.
        if (_currentPerson == null) return;

        // Both refreshes run only when the service returns true, so a failed call leaves the shown
        // images as they were.
        if (await _personImageService.SetAsDefaultAsync(imageId, _currentPerson.Id))
        {
            await RefreshImagesAsync();
            await RefreshDefaultImageAsync();
        }
    }

    private async Task ConfigureStandardGrid()
    {
        dgv.Columns.Clear();
        dgv.AutoGenerateColumns = false;
        dgv.AllowUserToAddRows = false;
        dgv.ReadOnly = true;

        // Each tuple gives the bound property name, the header text, the width, the visibility and
        // whether the column is a checkbox. Only the Code column is marked hidden.
        var standardColumns = new (string Name, string Header, int Width, bool Visible, bool IsCheckBox)[]
        {
            (Eng.Code, Per.Code, 60, false, false),
            (Eng.Id, Per.Id, 50, true, false),
            (Eng.Name, Per.Name, 100, true, false),
            (Eng.PhoneNumber, Per.PhoneNumber, 200, true, false),
            (Eng.WorkInfo, Per.WorkInfo, 150, true, false),
            (Eng.StudyResult, Per.StudyResult, 60, true, true)
        };

        foreach (var column in standardColumns)
        {
            if (column.IsCheckBox)
            {
                dgv.Columns.Add(new DataGridViewCheckBoxColumn
                {
                    HeaderText = column.Header,
                    DataPropertyName = column.Name,
                    Name = column.Name,
                    Width = column.Width,
                    ReadOnly = true
                });
                // Checkbox columns skip the Visible flag, so they are always shown.
                continue;
            }

            dgv.Columns.Add(new DataGridViewTextBoxColumn
            {
                Visible = column.Visible,
                HeaderText = column.Header,
                DataPropertyName = column.Name,
                Name = column.Name,
                Width = column.Width,
                ReadOnly = true
            });
        }

        // Edit and delete button columns are added only when the form is editable and
        // _isAnyButtonClickAllowed is false.
        if (!ReadOnly && !_isAnyButtonClickAllowed)
        {
            dgv.Columns.Add(new DataGridViewButtonColumn
            {
                HeaderText = Eng.Edit,
                Name = dgvBtnEdit.Name,
                Text = Eng.Edit,
                UseColumnTextForButtonValue = true,
                Width = 80
            });

            dgv.Columns.Add(new DataGridViewButtonColumn
            {
                HeaderText = Per.Delete,
                Name = dgvBtnDelete.Name,
                Text = Per.Delete,
                UseColumnTextForButtonValue = true,
                Width = 60
            });

            // Removing the handler before adding it keeps a single subscription when the grid is
            // configured more than once.
            dgv.CellClick -= CellClick_Event;
            dgv.CellClick += CellClick_Event;
        }

        // Rows are loaded only for an editable form and a saved person, meaning one with an Id
        // above zero.
        if (!ReadOnly && _currentPerson != null && _currentPerson.Id > 0)
        {
            await RefreshGridAsync();
        }
    }

    private async Task ConfigurePageHeaderEvents()
    {
        mph.AddClicked += BtnAdd_Click;
        mph.EditClicked += AdminEditButton_Click;
        mph.SaveClicked += BtnSave_Click;
        mph.ExitClicked += BtnExit_Click;

        await mph.AutoHideUnusedButtonsAsync();
    }

    private async Task SaveChangesAsync(DBContext context, long personId)
    {
        // If the grid is not bound to a BindingList of references, the method returns without
        // touching the database.
        BindingList<PersonReferences>? personReferneces = personReferenceInputs.DataSource as BindingList<PersonReferences>;
        if (personReferneces == null) return;

        List<PersonReferences> dbList = await context.PersonReferences
            .Where(personReferneces => personReferneces.PersonId == personId)
            .ToListAsync();
        // New rows have Id 0 and no database row, so they are left out. If the database holds ids
        // 4, 5 and 7 and the grid has 4, 7 and a new row, currentIds is {4, 7} and row 5 is
        // deleted.
        HashSet<long> currentIds = personReferneces.Where(personReferenece => personReferenece.Id != 0).Select(personReference => personReference.Id).ToHashSet();
        List<PersonReferences> toDelete = dbList
            .Where(personReference => !currentIds.Contains(personReference.Id))
            .ToList();

        if (toDelete.Any())
            context.PersonReferences.RemoveRange(toDelete);

        foreach (var personReference in personReferneces.Where(personReferenece => personReferenece != null))
        {
            if (personReference.Id == 0)
            {
                PersonReferences newPersonReference = new()
                {
                    PersonId = personId,
                    Name = personReference.Name,
                    PhoneNumber = personReference.PhoneNumber,
                    WorkInfo = personReference.WorkInfo,
                    StudyResult = personReference.StudyResult,
                    SortIndex = personReference.SortIndex,
                    InsertedBy = Session.Current.UserId,
                    InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                    UpdateVersion = 1
                };
                await context.PersonReferences.AddAsync(newPersonReference);
            }
            else
            {
                // Only this person's rows were loaded, so a nonzero Id not among them is skipped
                // rather than updated or inserted.
                var existing = dbList.FirstOrDefault(personReferenece => personReferenece.Id == personReference.Id);
                if (existing != null)
                {
                    existing.Name = personReference.Name;
                    existing.PhoneNumber = personReference.PhoneNumber;
                    existing.WorkInfo = personReference.WorkInfo;
                    existing.StudyResult = personReference.StudyResult;
                    existing.SortIndex = personReference.SortIndex;
                    existing.UpdatedBy = Session.Current.UserId;
                    existing.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    // The new version comes from the grid's copy of the row plus one, not from the
                    // database row.
                    existing.UpdateVersion = personReference.UpdateVersion + 1;
                    // Marking the entity Modified makes every property be written, not only the
                    // changed ones.
                    context.Entry(existing).State = EntityState.Modified;
                }
            }
        }

        // Deletes, inserts and updates are all committed by this single call.
        await context.SaveChangesAsync();
    }

    private async Task OpenImagingDialogAsync(long imageId)
    {
        using var context = _contextFactory.CreateDbContext();

        var dbImage = await context.PersonsImages
            .AsNoTracking()
            .FirstOrDefaultAsync(pi => pi.Id == imageId);

        // The method returns when no row has this id or the row holds no image bytes.
        if (dbImage?.PersonImage == null) return;

        // The stream stays open until the dialog closes, because an image created with
        // Image.FromStream needs its stream for the image's lifetime.
        using var ms = new MemoryStream(dbImage.PersonImage);
        using var previewForm = new ImagePreviewForm(Image.FromStream(ms), dbImage.ImageName);
        await FormDialogHelper.ShowDialogAsync(previewForm, this);
    }

    #endregion
}
