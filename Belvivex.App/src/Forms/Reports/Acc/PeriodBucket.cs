/*
 * Maps a Gregorian date to the Persian month, season or year that contains it and returns that
 * period's label, Gregorian first and last day, and a numeric sort key. Each end date is found as
 * one day before the first day of the following period, so month lengths never have to be known
 * here.
 */
using Belvivex.Core.Constants;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Reports.Acc;

public class PeriodBucket
{
    private string _label = string.Empty;
    public string Label { get => _label; set => _label = value; }

    private DateTime _startDate;
    public DateTime StartDate { get => _startDate; set => _startDate = value; }
    
    private DateTime _endDate;
    public DateTime EndDate { get => _endDate; set => _endDate = value; }
    
    private long _sortOrder;
    public long SortOrder { get => _sortOrder; set => _sortOrder = value; }
}

/// <summary>
/// ایجاد سطل‌های دوره‌ای مشترک
/// </summary>
public static class PeriodBucketFactory
{
    /// <summary>
    /// ایجاد یک PeriodBucket بر اساس نوع دوره و تاریخ
    /// </summary>
    public static PeriodBucket Create(DateTime gregorianDate, AppEnums.DatePeriodType periodType)
    {
        // Expects a year/month/day string from the helper; int.Parse throws if the first two parts
        // are not numeric.
        var persianDate = DateTimeHelper.ToPersianDate(gregorianDate).Split('/');
        int year = int.Parse(persianDate[0]);
        int month = int.Parse(persianDate[1]);

        switch (periodType)
        {
            case AppEnums.DatePeriodType.Month:
            {
                var startGregorian = DateTimeHelper.ToGregorianDate($"{year}/{month:D2}/01");
                // Month 12 rolls over to the first month of the next year.
                var endGregorian = month == 12
                    ? DateTimeHelper.ToGregorianDate($"{year + 1}/01/01").AddDays(-1)
                    : DateTimeHelper.ToGregorianDate($"{year}/{month + 1:D2}/01").AddDays(-1);

                // The sort key is year times 100 plus month, so within a year month 7 ends in 07
                // and follows 06, and every month of a later year sorts higher.
                return new PeriodBucket
                {
                    Label = $"{year}/{month:D2}",
                    StartDate = startGregorian,
                    EndDate = endGregorian,
                    SortOrder = year * 100L + month
                };
            }

            case AppEnums.DatePeriodType.Season:
            {
                // Month 7 gives season 3 starting at month 7 with end month 10; month 10 gives
                // season 4 and end month 13, which takes the next-year branch below.
                int season = (month - 1) / 3 + 1; // 1=بهار, 2=تابستان, 3=پاییز, 4=زمستان
                int seasonStartMonth = (season - 1) * 3 + 1; // اولین ماه فصل
                var startGregorian = DateTimeHelper.ToGregorianDate($"{year}/{seasonStartMonth:D2}/01");
                var endMonth = seasonStartMonth + 3;
                var endGregorian = endMonth <= 12
                    ? DateTimeHelper.ToGregorianDate($"{year}/{endMonth:D2}/01").AddDays(-1)
                    : DateTimeHelper.ToGregorianDate($"{year + 1}/01/01").AddDays(-1);

                var seasonName = DateTimeHelper.PersianSeasons[season - 1];
                // The sort key is year times 10 plus season, a different scale from the month and
                // year keys, so buckets compare correctly only against buckets of the same period
                // type.
                return new PeriodBucket
                {
                    Label = $"{year} {seasonName}",
                    StartDate = startGregorian,
                    EndDate = endGregorian,
                    SortOrder = year * 10L + season
                };
            }

            case AppEnums.DatePeriodType.Year:
            {
                var yearStart = DateTimeHelper.ToGregorianDate($"{year}/01/01");
                var yearEnd = DateTimeHelper.ToGregorianDate($"{year + 1}/01/01").AddDays(-1);
                return new PeriodBucket
                {
                    Label = $"{year}",
                    StartDate = yearStart,
                    EndDate = yearEnd,
                    SortOrder = year
                };
            }

            default:
                // Any period type other than month, season or year is rejected here.
                throw new ArgumentOutOfRangeException(nameof(periodType), $"نوع دوره {periodType} پشتیبانی نمی‌شود");
        }
    }
}
