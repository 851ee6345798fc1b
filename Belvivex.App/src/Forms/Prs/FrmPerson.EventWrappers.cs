/*
 * Connects the person form's buttons and grid events to its mode changes and async operations.
 * Simple click handlers switch the form between list, active and new modes directly. Save is
 * routed through EventHandlerExtensions.RunSafe with a Task-returning wrapper and a label.
 * Deletion checks for a selected person, asks for confirmation, deletes through a new DbContext
 * and refreshes the grid. Form loading fills lookup data in a fixed order before applying new-mode
 * defaults.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Common;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Used for person view and maintenance (Add/Edit/Delete).
    /// </summary>
    public partial class FrmPerson : BaseForm
    {
        // ------------------ Events ------------------
        private Task btnTaxpayerType_ClickAsyncWrapper() => btnTaxpayerType_ClickAsync();

        private void btnListModeAction_Click(object s, EventArgs ae)
        {
            SetFormListMode();
        }

        private void btnCancelFormAction_Click(object s, EventArgs ae)
        {
            SetFormActiveMode();
        }

        private void btnSaveFormAction_Click(object s, EventArgs ae)
        {
            // A Click handler returns void and cannot await, so the save Task is handed to RunSafe
            // along with a label for this call site.
            EventHandlerExtensions.RunSafe(btnSave_ClickAsyncWrapper, "FrmPerson - Save");
        }

        private Task btnSave_ClickAsyncWrapper() => btnSave_ClickAsync();

        private void btnFormActionNew_Click(object s, EventArgs ae)
        {
            SetFormNewMode();
        }

        private void dgv_RowsAdded(object s, DataGridViewRowsAddedEventArgs ae)
        {
            // Additions and removals both call UpdateRowNumbers, so numbering is recomputed
            // whichever way the row count changes.
            UpdateRowNumbers();
        }

        private void dgv_RowsRemoved(object s, DataGridViewRowsRemovedEventArgs ae)
        {
            UpdateRowNumbers();
        }

        private async Task btnDelete_ClickAsync()
        {
            await DeletePersonAsync();
        }


        private Task btnGender_ClickAsyncWrapper() => btnGender_ClickAsync();

        private Task btnCreditControlType_ClickAsyncWrapper() => btnCreditControlType_ClickAsync();

        private Task btnProvince_ClickAsyncWrapper() => btnProvince_ClickAsync();

        private Task btnCounty_ClickAsyncWrapper() => btnCounty_ClickAsync();

        private Task btnCity_ClickAsyncWrapper() => btnCity_ClickAsync();

        private Task btnRefresh_ClickAsyncWrapper() => btnRefresh_ClickAsync();

        private Task btnShowDefaultImage_ClickAsyncWrapper() => btnShowDefaultImage_ClickAsync();

        private Task btnAddImage_ClickAsyncWrapper() => btnAddImage_ClickAsync();

        private Task btnSetDefaultImage_ClickAsyncWrapper() => btnSetDefaultImage_ClickAsync();

        private Task btnAddNavigatorAction_ClickAsyncWrapper() => btnAddNavigatorAction_ClickAsync();

        private Task btnSaveNavigatorAction_ClickAsyncWrapper() => btnSaveNavigatorAction_ClickAsync();

        private Task picImgbtnBackNavigatorAction_ClickAsyncWrapper() => picImgbtnBackNavigatorAction_ClickAsync();

        #region Data loading & helpers
        private async Task btnCity_ClickAsync()
        {
            // A city can only be added under a selected county. When _selectedCountyId is 0 or
            // less, the click does nothing and shows no message.
            if (_selectedCountyId > 0)
            {
                var frm = new FrmCityList(_dbContextFactory);
                var (cityId, cityName) = await frm.AddNewAsync(_selectedCountyId);
                // A cityId of 0 or less from AddNewAsync leaves the previous city id and text
                // unchanged.
                if (cityId > 0)
                {
                    _selectedCityId = cityId;
                    txtCity.Text = cityName;
                }
            }
        }

        private async Task DeletePersonAsync()
        {
            try
            {
                if (_currentPerson == null)
                {
                    CustomMessageBox.Show(MessageHelper.GetMessage(CustomMessageEnum.WarningNoSelection), MessageHelper.GetMessage(CustomMessageEnum.Error));
                    return;
                }

                // Declining the confirmation returns before any DbContext is created.
                if (!DialogHelper.ShowQuestion(MessageHelper.GetMessage(CustomMessageEnum.DeleteConfirmation), MessageHelper.GetMessage(CustomMessageEnum.Delete)))
                    return;

                // The context comes from the factory and is disposed when the try block ends, so
                // it lives only for this delete.
                using var db = _dbContextFactory.CreateDbContext();
                // The grid refresh and success message happen only when DeletePersonFromDbAsync
                // returns more than 0. A result of 0 ends without any message.
                if (await DeletePersonFromDbAsync(db, _currentPerson.Id) > 0)
                {
                    await RefreshGridAsync();
                    CustomMessageBox.Show(MessageHelper.GetMessage(CustomMessageEnum.DeleteSuccess), MessageHelper.GetMessage(CustomMessageEnum.Information), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the grid refresh, is shown with its message
                // appended to the error text.
                CustomMessageBox.Show(MessageHelper.GetMessage(CustomMessageEnum.ErrorDeletingData) + ex.Message, MessageHelper.GetMessage(CustomMessageEnum.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private async Task LoadandInsertData()
        {
            try
            {
                // The lookups are awaited one after another. An exception in any of them skips the
                // remaining loads and the defaults step.
                await LoadGendersAsync();
                await LoadCreditControlTypesAsync();
                await LoadProvincesAsync();
                await LoadPersonReferencesAsync();

                // Defaults are applied last, after all lookup data has loaded.
                InitializeDefaultsForNewMode();
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(MessageHelper.GetMessage(CustomMessageEnum.ErrorLoadingForm) + ex.Message, MessageHelper.GetMessage(CustomMessageEnum.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
