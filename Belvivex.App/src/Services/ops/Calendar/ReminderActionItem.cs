namespace Belvivex.App.Services.ops.Calendar
{
    /// <summary>What the user chose for a reminder in the reminder window.</summary>
    public enum ReminderActionType
    {
        Snooze,
        Dismiss,
        Complete
    }

    /// <summary>State of a reminder after the user's choice.</summary>
    public enum ReminderStatus
    {
        Pending,
        Snoozed,
        Dismissed,
        Completed
    }

    /// <summary>
    /// One choice collected by the reminder window (FrmReminder.ActionItems); the main window applies it
    /// through IReminderService when the reminder window closes.
    /// </summary>
    public class ReminderActionItem
    {
        public long NoteId { get; set; }
        public ReminderActionType ActionType { get; set; }
        public int SnoozeMinutes { get; set; }

        public ReminderStatus Status => ActionType switch
        {
            ReminderActionType.Complete => ReminderStatus.Completed,
            ReminderActionType.Snooze => ReminderStatus.Snoozed,
            _ => ReminderStatus.Dismissed
        };
    }
}
