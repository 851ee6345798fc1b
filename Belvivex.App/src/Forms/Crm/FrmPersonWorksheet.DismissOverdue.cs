/*
 * Asks the user to confirm, then flags every matching overdue, undeleted reminder on this person's
 * worksheet entries as dismissed. Matching entries belong to the session's company and branch, are
 * limited to the user's own entries unless the user is an admin, and fall within the form's
 * DateFrom/DateTo activity range when those are set. All flags are saved in one call, then
 * ShowDataAsync runs. Failures are logged and shown in a message box rather than rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Enums;
using Belvivex.App.Filters.Crm;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.Admin;
using Belvivex.App.Services.Crm;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Factories;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Crm;

public partial class FrmPersonWorksheet : BaseForm
{
    private async Task DismissOverdueRemindersAsync()
    {
        // Any answer other than Yes returns before a context is created, so nothing is read or
        // changed.
        if (CustomMessageBox.Show(Resources.ConfirmDismissReminders, Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        try
        {
            await using var db = await _uow.CreateDbContextAsync();
            var companyId = Session.Current.CompanyId;
            var branchId = Session.Current.BranchId;
            var query = db.PersonsWorksheet.Where(item =>
                item.PersonId == this.PersonId &&
                item.CompanyId == companyId &&
                item.BranchId == branchId &&
                item.IsDeleted != true &&
                (item.IsReminderDismissed != true) &&
                item.NextContactDate != null &&
                item.NextContactDate < DateTime.Today
            );

            if (!Session.Current.IsAdmin)
                query = query.Where(item => item.InsertedBy == Session.Current.UserId);

            if (!string.IsNullOrEmpty(DateFrom))
            {
                var dateFromG = DateTimeHelper.ToGregorianDate(DateFrom);
                query = query.Where(item => item.ActivityDate >= dateFromG);
            }

            if (!string.IsNullOrEmpty(DateTo))
            {
                // Adding a day to the converted date makes the end date inclusive: if DateTo
                // converts to day D, the bound is D+1 at 00:00, so an activity at 18:30 on D still
                // matches.
                var dateToG = DateTimeHelper.ToGregorianDate(DateTo).Date.AddDays(1);
                query = query.Where(item => item.ActivityDate < dateToG);
            }

            var list = await query.ToListAsync();
            // When nothing matches, nothing is saved, ShowDataAsync is not called and no message
            // is shown.
            if (list.Count > 0)
            {
                foreach (var item in list)
                    item.IsReminderDismissed = true;

                await db.SaveChangesAsync();
                // This runs only after SaveChangesAsync has completed.
                await ShowDataAsync();
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            // The exception's own message is appended directly to the localized error text.
            CustomMessageBox.Show(Resources.ErrorOccurred + ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
