using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.ops.Calendar;

/// <summary>
/// Represents the data for a calendar month view.
/// </summary>
public class CalendarMonthData
{
    /// <summary>
    /// Gets or sets the year for this month data.
    /// </summary>
    public int Year { get; set; }

    /// <summary>
    /// Gets or sets the month (1-12) for this data.
    /// </summary>
    public int Month { get; set; }

    /// <summary>
    /// Gets or sets all days in this month's calendar view.
    /// </summary>
    public List<CalendarDayData> Days { get; set; } = new();

    /// <summary>
    /// Gets or sets all events for this month.
    /// </summary>
    public List<CalendarEvents> Events { get; set; } = new();

    /// <summary>
    /// Gets or sets the check payments recorded for this month.
    /// </summary>
    public List<CheckPays> CheckPays { get; set; } = new();
}
