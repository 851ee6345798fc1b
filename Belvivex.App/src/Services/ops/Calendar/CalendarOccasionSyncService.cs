/*
 * Fetches a year's occasions from ICalendarOccasionService and matches them against stored
 * CalendarEvents rows by date and exact title. It writes all inserts and updates in one
 * SaveChangesAsync call and reports the counts in OccasionSyncResult. A failed or empty response
 * returns a failure result before any database work.
 */
using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops.Calendar
{
    /// <summary>Outcome of one occasion sync.</summary>
    public class OccasionSyncResult
    {
        public bool IsSuccess { get; set; }
        public string? ErrorMessage { get; set; }
        public int Added { get; set; }
        public int Updated { get; set; }
    }

    /// <summary>
    /// Copies the calendar occasions (holidays and organizational events) of a year from the vendor's
    /// remote service (ICalendarOccasionService) into the CalendarEvents table: an occasion already there
    /// (same date and title) is updated, a new one is added.
    /// </summary>
    public class CalendarOccasionSyncService
    {
        private readonly ICalendarOccasionService _occasions;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public CalendarOccasionSyncService(ICalendarOccasionService occasions, IDbContextFactory<DBContext> dbContextFactory)
        {
            _occasions = occasions;
            _dbContextFactory = dbContextFactory;
        }

        public async Task<OccasionSyncResult> SyncYearAsync(int year, CancellationToken cancellationToken = default)
        {
            // The cancellation token is not passed to this call; it reaches only the two database
            // calls.
            var response = await _occasions.GetByYearAsync(year);
            if (!response.IsSuccess || response.Data == null)
                return new OccasionSyncResult { IsSuccess = false, ErrorMessage = response.ErrorMessage ?? "پاسخی از سرور دریافت نشد." };

            var result = new OccasionSyncResult { IsSuccess = true };
            using var context = _dbContextFactory.CreateDbContext();
            var dates = response.Data.Select(o => o.Fdate).Distinct().ToList();
            // Loads every row on the response's dates in one query, including dates whose only
            // occasions are inactive.
            var existing = await context.CalendarEvents.Where(e => dates.Contains(e.Fdate)).ToListAsync(cancellationToken);
            // Inactive occasions are skipped entirely: they neither add rows nor change or remove
            // stored ones.
            foreach (var occasion in response.Data.Where(o => o.IsActive))
            {
                var row = existing.FirstOrDefault(e => e.Fdate == occasion.Fdate && e.Title == occasion.Title);
                if (row == null)
                {
                    row = new CalendarEvents
                    {
                        UserId = Session.Current.UserId,
                        InsertedBy = Session.Current.UserId,
                        InsertServerDateTime = DateTime.Now,
                        UniqueId = Guid.NewGuid()
                    };
                    context.CalendarEvents.Add(row);
                    // Adding the new row to the local list lets a repeated date and title later in
                    // the same response update that row instead of inserting a second one. Two
                    // identical occasions give Added 1 and Updated 1.
                    existing.Add(row);
                    result.Added++;
                }
                else
                {
                    row.UpdatedBy = Session.Current.UserId;
                    row.UpdateServerDateTime = DateTime.Now;
                    row.UpdateVersion++;
                    result.Updated++;
                }
                // These values are copied after the branch so that new and existing rows receive
                // the same values; a null description is stored as an empty string.
                row.EventDate = occasion.EventDate;
                row.Fdate = occasion.Fdate;
                row.Title = occasion.Title;
                row.Description = occasion.Description ?? string.Empty;
                row.IsHoliday = occasion.IsHoliday;
                row.IsOrganizational = occasion.IsOrganizational;
            }
            await context.SaveChangesAsync(cancellationToken);
            return result;
        }
    }
}
