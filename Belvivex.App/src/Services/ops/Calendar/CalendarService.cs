/*
 * Reads calendar events and due check records, creating a separate database context from the
 * injected factory on each call and disposing it when the method returns. Events and payable
 * checks are limited to the user in Session.Current, while receivable checks are not filtered by
 * user. Date bounds are inclusive. Only the payables query catches errors.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops.Calendar
{
    public class CalendarService(IDbContextFactory<Core.Data.DBContext> dbContextFactory) : ICalendarService
    {
        private readonly IDbContextFactory<Core.Data.DBContext> dbContextFactory = dbContextFactory;

        public async Task<List<CalendarEvents>> GetEventsAsync(
            DateTime? fromDate = null,
            DateTime? toDate = null)
        {
            using var db = await dbContextFactory.CreateDbContextAsync();

            var userId = Session.Current.UserId;

            // Rows with UserId -1 are returned to every user, along with the current user's own
            // rows.
            var query = db.CalendarEvents.Where(a =>
                            a.UserId == userId || a.UserId == -1);

            // A bound is added only when it is supplied, so null leaves that side open: passing
            // only fromDate returns events on or after it.
            if (fromDate.HasValue)
                query = query.Where(c => c.EventDate >= fromDate.Value);

            if (toDate.HasValue)
                query = query.Where(c => c.EventDate <= toDate.Value);

            return await query.ToListAsync();
        }

        public async Task<List<CheckPays>> GetDueCheckPaysAsync(
            DateTime? fromDate = null,
            DateTime? toDate = null)
        {
            try
            {
                using var db = await dbContextFactory.CreateDbContextAsync();

                var userId = Session.Current.UserId;

                // Status id 1, check type id 1 and an InsertedBy equal to the current user must
                // all match.
                var query = db.CheckPays.Where(c => c.CheckPayStatusTypeId == 1);
                query = query.Where(x => x.InsertedBy == userId);
                query = query.Where(x => x.CheckTypeId == 1);

                if (fromDate.HasValue)
                    query = query.Where(c => c.DueDate >= fromDate.Value);

                if (toDate.HasValue)
                    query = query.Where(c => c.DueDate <= toDate.Value);

                return await query.OrderBy(c => c.DueDate).ToListAsync();
            }

            catch (Exception ex)
            {
                // A failure to create the context or run the query is logged, and the caller gets
                // an empty list.
                AppLogger.LogError(ex);
                return [];
            }
        }

        public async Task<List<CheckRecs>> GetDueCheckRecsAsync(
            DateTime fromDate,
            DateTime toDate)
        {
            using var db = await dbContextFactory.CreateDbContextAsync();

            // Both bounds are required here, results are sorted by DueDate, and exceptions reach
            // the caller.
            var resault = await db.CheckRecs
                .Where(c => c.CheckRecStatusTypeId == 1 &&
                            c.DueDate >= fromDate &&
                            c.DueDate <= toDate)
                .OrderBy(c => c.DueDate)
                .ToListAsync();

            return resault;
        }
    }
}
