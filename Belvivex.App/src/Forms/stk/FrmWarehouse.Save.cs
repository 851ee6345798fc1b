/*
 * Saves the warehouse edited in the form. The save button runs SaveForm through a wrapper, and
 * SaveForm first checks the read-only flag and the field rules. It then copies the fields into the
 * shared entity and writes it through a fresh database context while a helper locks the save
 * button. On success the form closes with OK; on failure it shows the error and stays open.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
namespace Belvivex.App.Forms.stk
{
    // ==================================================================================
    // Kaydet
    // ==================================================================================
    public partial class FrmWarehouse
    {
        private void BtnSave_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SaveForm);
        }
        private async Task SaveForm()
        {
            // A read-only form never writes; the save button is also hidden in that mode.
            if (_isReadOnly) return;
            if (!Validate()) return;
            // The entity is changed before the write, so a failed save still leaves the form's
            // entity holding the edited values.
            ApplyFormToEntity();
            await ButtonHelper.RunFullLockAsync(btnSave, async () =>
            {
                try
                {
                    // Each save uses its own context. Add inserts a new row, while Update attaches
                    // the entity and marks its properties as modified.
                    await using var context = await _dbContextFactory.CreateDbContextAsync();
                    if (_isNew)
                        context.Warehouses.Add(_warehouse);
                    else
                        context.Warehouses.Update(_warehouse);
                    await context.SaveChangesAsync();
                    // The form may have been closed while the write was awaited; in that case no
                    // message or close follows.
                    if (IsDisposed) return false;
                    CustomMessageBox.Show(Language.RECORD_SAVED,
                        Language.SUCCESS_TITLE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    // OK lets the code that opened the dialog tell a saved record from a cancel.
                    DialogResult = DialogResult.OK;
                    if (!IsDisposed) Close();
                    return true;
                }
                catch (Exception ex)
                {
                    if (!IsDisposed)
                        CustomMessageBox.Show(Language.BRANCH_SAVE_ERROR + ex.Message,
                            Language.ERROR_TITLE,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    return false;
                }
            });
        }
    }
}
