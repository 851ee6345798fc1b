/*
 * Plain data holders for reminders: one set of due checks and general notes, an hourly note with
 * its event time and two status flags, and a combined set that adds hourly reminders and a total.
 */
using System;
using System.Collections.Generic;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.ops.Calendar
{
    public class InitialReminders
    {
        public List<CheckPays>? DueChecks { get; set; } = new();
        public List<GeneralNotes>? GeneralNotes { get; set; } = new();
    }

    public class HourlyReminder
    {
        public HourlyNotes Note { get; set; }
        public DateTime EventDate { get; set; }
        public bool IsRunning { get; set; }
        public bool IsStartingSoon { get; set; }
    }

    public class CombinedReminders
    {
        public List<CheckPays>? DueChecks { get; set; } = new();
        public List<GeneralNotes>? GeneralNotes { get; set; } = new();
        public List<HourlyReminder>? HourlyReminders { get; set; } = new();
        
        /// <summary>
        /// Adds the three list counts, so a new instance with its empty lists gives 0.
        /// </summary>
        public int TotalCount => 
            DueChecks.Count + GeneralNotes.Count + HourlyReminders.Count;
    }
}
