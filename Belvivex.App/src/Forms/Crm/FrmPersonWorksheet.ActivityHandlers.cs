/*
 * Handlers for the person worksheet form: editing a manual activity, setting the date range,
 * closing, and starting the new-activity, cardex, details and profile-report views. Click handlers
 * hand their async work to EventHandlerExtensions.RunSafe under a named operation. An edit is
 * checked for permission, selection and being manual, then the record is read again before the
 * quick-add dialog opens. The date setters validate a Persian date, store it in both the toolbar
 * box and a field, and reload the grid.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.CRM;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Helpers;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Reports.Prs;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmPersonWorksheet : BaseForm
    {
        private void EditActivity_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => EditActivityAsync(), "EditActivity");
        private async Task EditActivityAsync()
        {
            // Without the edit permission the method stops here, before it looks at the selection.
            if (!Session.PermissionService.Check("crm.worksheet.edit")) { DialogHelper.ShowErrorAuto("شما دسترسی ویرایش فعالیت را ندارید", "عدم دسترسی", 5); return; }
            // If no row is selected, or the row is not bound to a timeline item, the method ends
            // with no message.
            if (DataGridView1.CurrentRow?.DataBoundItem is not WorksheetTimelineItemViewModel item) return;
            // Automatic activities are turned away with a warning, so only manual ones reach the
            // confirmation.
            if (item.IsAutomatic)
            {
                CustomMessageBox.Show("فعالیت‌های اتوماتیک قابل ویرایش نیستند. فقط فعالیت‌های دستی قابل ویرایش هستند.", "اطلاع", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (CustomMessageBox.Show("فعالیت انتخاب شده برای ویرایش باز شود؟", "تأیید", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            try
            {
                await using var ctx = await _dbContextFactory.CreateDbContextAsync();
                long companyId = Session.Current.CompanyId, branchId = Session.Current.BranchId;
                // The row is read again instead of trusted from the grid. It must belong to this
                // person, company and branch and must not be deleted. Unless the user is admin,
                // the current user must have inserted it. With no match, nothing opens and no
                // message appears.
                var ws = await ctx.PersonsWorksheet.FirstOrDefaultAsync(w => w.Id == item.Id && w.PersonId == _personId && w.CompanyId == companyId && w.BranchId == branchId && !w.IsDeleted && (Session.Current.IsAdmin || w.InsertedBy == Session.Current.UserId));
                if (ws != null)
                {
                    // The activity opens in the quick-add form for editing, as the toolbar's edit
                    // opens it.
                    using var frm = new FrmWorksheetQuickAdd(_dbContextFactory, _personId, _personName,
                        string.IsNullOrWhiteSpace(_contactInfo) ? null : _contactInfo,
                        null, null, null, null, null,
                        ws.Id);
                    // Reload only when the dialog confirms a change.
                    if (frm.ShowDialog(this) == DialogResult.OK)
                        await RefreshGridFullAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors from the context or the dialog are logged and shown, and the grid is not
                // reloaded.
                AppLogger.LogError(ex);
                CustomMessageBox.Show($"خطا در ویرایش: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void Close_Click(object? sender, EventArgs e) => Close();
        
        /// <summary>
        /// One account in the chip list. Its Id is the fallback account for the profile report.
        /// </summary>
        public sealed class AccountChipItem
        {
            public long Id { get; set; }
            public string Code { get; set; } = "";
            public string Name { get; set; } = "";
            public long TypeId { get; set; }
        }
        
        private void ViewDetails_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => ViewDetailsAsync(), "ViewDetails");
        
        /// <summary>
        /// An invalid date shows the validator's error and leaves both the text box and _fromDate
        /// unchanged.
        /// </summary>
        private void SetFromDate(string date)
        {
            if (PersianDateValidator.IsValidPersianDate(date, out string fromErr))
            {
                ObjBaseToolbar1.TxtFromDate.Text = date;
                _fromDate = date;
                // The reload runs through RunSafe without being awaited, so this method returns
                // before the grid is refreshed.
                EventHandlerExtensions.RunSafe(() => RefreshGridFullAsync(), "RefreshData");
                return;
            }
            CustomMessageBox.Show(fromErr, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Works like SetFromDate for the end of the range, using _toDate.
        /// </summary>
        private void SetToDate(string date)
        {
            if (PersianDateValidator.IsValidPersianDate(date, out string toErr))
            {
                ObjBaseToolbar1.TxtToDate.Text = date;
                _toDate = date;
                EventHandlerExtensions.RunSafe(() => RefreshGridFullAsync(), "RefreshData");
                return;
            }
            CustomMessageBox.Show(toErr, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        
        private void BtnNewActivity_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => OpenNewActivityAsync(), "NewActivity");
        
        private void BtnCardex_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => OpenCardexReportAsync(), "Cardex");

        /// <summary>
        /// With neither a worksheet account nor any chip, the report gets account id 0.
        /// </summary>
        private Form OpenPersonProfileReport()
        {
            // The report takes the person's account (the worksheet's account, else the first chip), not the person's id.
            return new FrmPersonProfileReport(_dbContextFactory, _floatAccountId ?? _accountChips.FirstOrDefault()?.Id ?? 0);
        }
    }
}
