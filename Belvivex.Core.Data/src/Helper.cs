using System.Globalization;

namespace Belvivex.Core.Data;

/// <summary>
/// Date helpers of the data library.
/// </summary>
public class Helper
{
    /// <summary>
    /// Today's date in the Persian (Solar Hijri) calendar, as the fixed-length text yyyy/MM/dd that
    /// the Fdate columns hold.
    /// </summary>
    public string Fdate()
    {
        var calendar = new PersianCalendar();
        var now = DateTime.Now;
        return string.Format(CultureInfo.InvariantCulture, "{0:0000}/{1:00}/{2:00}",
            calendar.GetYear(now), calendar.GetMonth(now), calendar.GetDayOfMonth(now));
    }
}
