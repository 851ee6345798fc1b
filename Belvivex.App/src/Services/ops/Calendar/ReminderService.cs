/*
 * Builds today's reminder set for the session user from the database and the calendar service,
 * then filters hourly notes through snooze and dismiss state held only in this instance's memory.
 * GetCombinedRemindersAsync can add due check pays and general notes, and it always adds the
 * hourly reminders. SnoozeReminder, DismissReminder and CompleteReminderAsync change which notes
 * later GetHourlyRemindersAsync calls return. Each database method opens and disposes its own
 * context from the factory.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.ops.Calendar
{
    public class ReminderService : IReminderService
    {
        private readonly IDbContextFactory<DBContext> _dbFactory;
        private readonly ICalendarService _calendarService;

        /// <summary>
        /// Both collections are keyed by note id and are not persisted, so snoozes and dismissals
        /// are lost when this instance is recreated or ClearAllStates runs.
        /// </summary>
        private readonly Dictionary<long, DateTime> _snoozedReminders = new Dictionary<long, DateTime>(); // NoteId -> SnoozeUntil
        private readonly HashSet<long> _dismissedReminders = new HashSet<long>(); // NoteIds dismissed

        public ReminderService(IDbContextFactory<DBContext> dbContextFactory, ICalendarService calendarService)
        {
            _dbFactory = dbContextFactory;
            _calendarService = calendarService;
        }

        /// <summary>
        /// When includeGeneral is false, DueChecks and GeneralNotes keep whatever values a new
        /// CombinedReminders gives them, and only the hourly reminders are filled.
        /// </summary>
        public async Task<CombinedReminders> GetCombinedRemindersAsync(bool includeGeneral = true)
        {
            var result = new CombinedReminders();

            // 1. General Notes
            if (includeGeneral)
            {
                // The half-open range from today to tomorrow covers exactly the current calendar
                // day, from midnight to just before the next midnight.
                var today = DateTime.Today;
                var tomorrow = today.AddDays(1);

                // Fetch Due Check Pays
                result.DueChecks = await _calendarService.GetDueCheckPaysAsync(today, tomorrow);

                // Fetch General Notes (careful with context scope)
                using (var db = await _dbFactory.CreateDbContextAsync())
                {
                    long currentUserId = Dtos.Session.Current.UserId;

                    // Only the session user's uncompleted notes for today are returned, ordered by
                    // ascending Priority value.
                    result.GeneralNotes = await db.GeneralNotes
                        .Where(g => g.UserId == currentUserId &&
                                   !g.IsCompleted &&
                                   g.EventDate >= today &&
                                   g.EventDate < tomorrow)
                        .OrderBy(g => g.Priority)
                        .ToListAsync();
                            
                }
            }

            // 2. Hourly Notes
            result.HourlyReminders = await GetHourlyRemindersAsync();

            return result;
        }

        /// <summary>
        /// Matches the time of day against StartTime and EndTime. The date part only selects
        /// today's notes.
        /// </summary>
        public async Task<List<HourlyReminder>> GetHourlyRemindersAsync(int minutesBeforeStart = 30)
        {
            var reminders = new List<HourlyReminder>();
            var now = DateTime.Now;
             var today = now.Date;
             var tomorrow = today.AddDays(1);
            var currentTime = now.TimeOfDay;

            using (var db = await _dbFactory.CreateDbContextAsync())
            {
                long currentUserId = Dtos.Session.Current.UserId;

                var notes = await db.HourlyNotes
                   .Where(h => h.UserId == currentUserId &&
                              !h.IsCompleted && 
                              h.EventDate >= today &&
                              h.EventDate < tomorrow)
                   .OrderBy(h => h.StartTime)
                   .ToListAsync();

                // With no notes for today, an empty list is returned without touching snooze or
                // dismiss state.
                if (!notes.Any()) return reminders;

                // The look-ahead window is minutesBeforeStart plus 10 minutes. With the default of
                // 30 at 09:00, the limit is 09:40, so a note starting at 09:35 counts as starting
                // soon and one at 09:45 does not.
                var bufferTime = currentTime.Add(TimeSpan.FromMinutes(minutesBeforeStart + 10));

                foreach (var note in notes)
                {
                    if (_dismissedReminders.Contains(note.Id)) continue;

                    // An expired snooze entry stays in the dictionary but no longer hides the note
                    // once its time has passed.
                    if (_snoozedReminders.TryGetValue(note.Id, out var snoozeUntil))
                    {
                        if (snoozeUntil > now) continue;
                    }

                    // Both bounds are inclusive. A note from 09:00 to 10:00 is running at exactly
                    // 09:00 and at 10:00.
                    bool isRunning = note.StartTime <= currentTime && note.EndTime >= currentTime;
                    bool isStartingSoon = !isRunning && 
                                         note.StartTime >= currentTime && 
                                         note.StartTime <= bufferTime;

                    if (isRunning || isStartingSoon)
                    {
                        reminders.Add(new HourlyReminder
                        {
                            Note = note,
                            EventDate = note.EventDate,
                            IsRunning = isRunning,
                            IsStartingSoon = isStartingSoon
                        });
                    }
                }
            }

            return reminders;
        }

        public void SnoozeReminder(long noteId, int minutes)
        {
            // A note can be snoozed or dismissed, but not both, so each action removes the note
            // from the other collection.
            _snoozedReminders[noteId] = DateTime.Now.AddMinutes(minutes);
            _dismissedReminders.Remove(noteId);
        }

        public void DismissReminder(long noteId)
        {
            _dismissedReminders.Add(noteId);
            _snoozedReminders.Remove(noteId);
        }

        public async Task CompleteReminderAsync(long noteId)
        {
            using (var db = await _dbFactory.CreateDbContextAsync())
            {
                var note = await db.HourlyNotes.FindAsync(noteId);
                // An unknown id changes nothing in the database, but the note's snooze and dismiss
                // state is still cleared below.
                if (note != null)
                {
                    note.IsCompleted = true;
                    note.CompletedDate = DateTime.Now;
                    await db.SaveChangesAsync();
                }
            }

            _dismissedReminders.Remove(noteId);
            _snoozedReminders.Remove(noteId);
        }

        public void ClearAllStates()
        {
            _snoozedReminders.Clear();
            _dismissedReminders.Clear();
        }
    }
}
