/*
 * Handles actions on the worksheet timeline grid: dismissing the selected row's reminder, and
 * exporting the grid to Excel or PDF. The reminder path checks permission, reads the selected
 * row's view model and stops if the row has no next contact date or is already dismissed. It then
 * loads the matching worksheet record in a fresh context, sets its dismissed flag, saves and
 * refreshes the grid. Both export methods do their work synchronously and return an already
 * completed task.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Events;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Customers;
using Belvivex.App.Forms.Reports;
using Belvivex.App.Services.Bank;
using Belvivex.App.Services.CallCenter;
using Belvivex.App.Services.Common;
using Belvivex.App.Services.Crm;
using Belvivex.App.Services.CRM.Crm;
using Belvivex.App.Services.Security;
using Belvivex.App.Utilities.Constants;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.DataGridViewExport.Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Tracking;
using Belvivex.App.ViewModels.CRM;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Models.Common;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Crm
{
    public partial class FrmPersonWorksheet : Belvivex.App.Forms.Common.BaseForm
    {
        /// <summary>
        /// Sets the dismissed flag on the selected row's reminder rather than displaying it; any
        /// exception is logged and shown in a message box, not rethrown.
        /// </summary>
        private async Task ShowReminderAsync()
        {
            if (!Session.PermissionService.Check(PermissionKeys.CrmCompletionReminder))
            {
                DialogHelper.ShowErrorAuto(messageText: "شما دسترسی کافی برای مشاهده یادآوری ندارید.", title: General.CriticalTitle);

                return;
            }

            var selectedRow = dgvTimeline.CurrentRow?.DataBoundItem;
            // If there is no current row, or its bound item is not a
            // WorksheetTimelineItemViewModel, the method returns without any message.
            if (selectedRow is not WorksheetTimelineItemViewModel vm)
                return;

            // 🔥 بررسی اولیه (قبل از اجرای هر کوئری)
            if (vm.NextContactDate == null || vm.IsReminderDismissed)
            {
                Belvivex.App.Forms.Common.CustomMessageBox.Show(OperationMessages.NeedToDefineLatestMessage, "توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            try
            {
                await using var ctx = await dbContextFactory.CreateDbContextAsync();
                {

                    long companyId = Session.Current.CompanyId;
                    long branchId = Session.Current.BranchId;

                    // Limits the record to the row's id, this form's person, the session's company
                    // and branch, and non-deleted rows, and to the user's own inserts unless the
                    // user is admin; with no match nothing is saved and no message appears.
                    var entity = await ctx.PersonsWorksheet
                        .FirstOrDefaultAsync(a =>
                            a.Id == vm.Id &&
                            a.PersonId == personId &&
                            a.CompanyId == companyId &&
                            a.BranchId == branchId &&
                            !a.IsDeleted &&
                            (Session.Current.IsAdmin || a.InsertedBy == Session.Current.UserId));

                    if (entity != null)
                    {
                        entity.IsReminderDismissed = true;
                        await ctx.SaveChangesAsync();
                        // Reloading the grid is what makes the dismissed state visible, since the
                        // row's view model itself is not updated.
                        await RefreshGridAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                Belvivex.App.Forms.Common.CustomMessageBox.Show(Belvivex.App.Utilities.Constants.General.ExceptionMessage + ex.Message, Belvivex.App.Utilities.Constants.General.ExceptionTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// خروجی اکسل
        /// </summary>

        private async Task ExportToExcelAsync()
        {
            // Only an empty grid is rejected; every remaining row goes to the exporter.
            if (dgvTimeline.Rows.Count == 0)
            {
                Belvivex.App.Forms.Common.CustomMessageBox.Show(messageText: OperationMessages.NoDataFoundForExportMessage, title: General.WarningTitle, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Warning);

                return;
            }

            // Built from the current Persian date with every dash replaced by an underscore, then
            // the worksheet title and person name, joined by underscores.
            var fileName = $"{DateTimeHelper.GetCurrentPersianDate().Replace("-", "_")}_{worksheetTitle}_{personName}";
            // The target folder is the relative export path with the person name appended
            // directly, with no separator added here.
            ExcelExportHelper.ExportToExcel(dgvTimeline, fileName, PersonsHistoryCardHelper.RelativeExportPath + personName);

            // Nothing is awaited above, so this only satisfies the async signature.
            await Task.CompletedTask;
        }

        /// <summary>
        /// خروجی پی دی اف
        /// </summary>

        private async Task ExportToPdfAsync()
        {
            // The QuestPDF license type is assigned on every call, before the PDF is generated.
            QuestPDF.Settings.License = LicenseType.Professional;

            QuestPdfExportHelper.ExportToPdf(dgvTimeline, PersonsHistoryCardHelper.RelativeExportPath + personName, true);
            await Task.CompletedTask;
        }
    }
}
