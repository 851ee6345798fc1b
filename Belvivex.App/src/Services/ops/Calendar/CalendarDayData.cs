using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.ops.Calendar;

/// <summary>
/// Represents the data for a single day in the calendar.
/// </summary>
public class CalendarDayData
{
    /// <summary>
    /// Gets or sets the day number (1-31).
    /// </summary>
    public int DayNumber { get; set; }

    /// <summary>
    /// Gets or sets whether this day belongs to the current month being displayed.
    /// </summary>
    public bool IsCurrentMonth { get; set; }

    /// <summary>
    /// Gets or sets the full date of this calendar day.
    /// </summary>
    public DateTime Date { get; set; }

    /// <summary>
    /// Gets or sets the associated event for this day, if any.
    /// </summary>
    public CalendarEvents? Event { get; set; }

    /// <summary>
    /// Gets or sets the hourly notes for this day.
    /// </summary>
    public List<HourlyNotes> DayHourlyNotes { get; set; } = new();

    /// <summary>
    /// Gets or sets the general notes for this day.
    /// </summary>
    public List<GeneralNotes> DayGeneralNotes { get; set; } = new();

    /// <summary>
    /// Gets the total number of notes (hourly + general) for this day.
    /// </summary>
    public int TotalNotes => DayHourlyNotes.Count + DayGeneralNotes.Count;

    /// <summary>
    /// Gets the number of completed notes for this day.
    /// </summary>
    public int CompletedNotes => DayHourlyNotes.Count(n => n.IsCompleted) + DayGeneralNotes.Count(n => n.IsCompleted);

    /// <summary>
    /// Gets the number of pending (not completed) notes for this day.
    /// </summary>
    public int PendingNotes => TotalNotes - CompletedNotes;

    // ==================== CHECK PAYMENTS ====================

    /// <summary>
    /// Gets or sets the check payments issued on this day.
    /// </summary>
    public List<CheckPays> DayCheckPays { get; set; } = new();

    /// <summary>
    /// Gets or sets whether this day has any check payments.
    /// </summary>
    public bool HasCheckPay { get; set; }

    /// <summary>
    /// Gets or sets the total amount of checks issued on this day.
    /// </summary>
    public decimal TotalCheckPayAmount { get; set; }

    // ==================== CHECK RECEIVABLES ====================

    /// <summary>
    /// Gets or sets the check receivables deposited (cleared) on this day.
    /// </summary>
    public List<CheckRecs> DayCheckRecs { get; set; } = new();

    /// <summary>
    /// Gets or sets whether this day has any check receivable deposits.
    /// </summary>
    public bool HasCheckRec { get; set; }

    /// <summary>
    /// Gets or sets the count of pending receivables due on this day.
    /// </summary>
    public int PendingRecCount { get; set; }

    /// <summary>
    /// Gets or sets the total amount of pending receivables due on this day.
    /// </summary>
    public decimal PendingRecAmount { get; set; }

    /// <summary>
    /// Gets or sets the count of deposited receivables on this day.
    /// </summary>
    public int DepositedRecCount { get; set; }

    /// <summary>
    /// Gets or sets the total amount of deposited receivables on this day.
    /// </summary>
    public decimal DepositedRecAmount { get; set; }
}
