/*
 * Date helpers for DateTimeOffset and DateTime: day, week, month and year boundaries, ISO week
 * lookups, truncation, overlap checks and formatting. Many methods take an optional TimeZoneInfo.
 * When one is given, the computed value keeps its clock reading and takes the zone's offset
 * through WithOffsetOf, which moves the instant rather than converting it. Without a zone the
 * input's own offset is kept. Weeks start on Monday, and the end of a day is 23:59:59 with no
 * fractional seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Util.Calculation;

namespace Qualara.Core.Util
{
    public static class DateUtils
    {
        /// <summary>
        /// A new culture-independent DateTimeFormatInfo lists seven day names, so this yields 7.
        /// </summary>
        public static int DaysInWeek => new DateTimeFormatInfo().DayNames.Length;

        /// <summary>
        /// Moves to midnight, finds the next Monday strictly after that, then steps back seven
        /// days. A Monday maps to itself, since the next Monday is 7 days on, and a Sunday maps to
        /// the Monday six days earlier.
        /// </summary>
        public static DateTimeOffset GetWeekStart(this DateTimeOffset dateTimeOffset, TimeZoneInfo timeZone = null)
        {
            var result = new DateTimeOffset(dateTimeOffset.Date, dateTimeOffset.Offset)
                .GetNextWeekday(DayOfWeek.Monday, timeZone)
                .AddDays(-7, timeZone);

            return timeZone == null ? result : result.WithOffsetOf(timeZone);
        }

        /// <summary>
        /// Counts six days on from the given date itself, not from its week start, then sets
        /// 23:59:59; it yields the week's last moment only when given a week start, such as
        /// GetWeekStart returns.
        /// </summary>
        public static DateTimeOffset GetEndOfWeek(this DateTimeOffset dateTimeOffset, TimeZoneInfo timeZone = null)
        {
            var res = dateTimeOffset
                .AddWeeks(1)
                .AddDays(-1)
                .GetEndOfDay();

            if (timeZone != null)
            {
                res = res.WithOffsetOf(timeZone);
            }

            return res;
        }

        /// <summary>
        /// Monday strictly after the date, at midnight; timeZone must not be null, since
        /// WithOffsetOf reads its offset.
        /// </summary>
        public static DateTimeOffset GetNextWeekStart(this DateTimeOffset dateTimeOffset, TimeZoneInfo timeZone)
        {
            return new DateTimeOffset(dateTimeOffset.Date, dateTimeOffset.Offset)
                .GetNextWeekday(DayOfWeek.Monday, timeZone)
                .WithOffsetOf(timeZone);
        }

        /// <summary>
        /// Earliest of the next occurrences of each listed weekday, each 1 to 7 days ahead; an
        /// empty list makes Min throw InvalidOperationException, and timeZone must not be null.
        /// </summary>
        public static DateTimeOffset GetNextDay(this DateTimeOffset date, IList<DayOfWeek> days, TimeZoneInfo timeZone)
        {
            return days.Select(d => date.GetNextWeekday(d, timeZone))
                .Min()
                .WithOffsetOf(timeZone);
        }

        /// <summary>
        /// Adds one day first, so the result is 1 to 7 days after date, never date itself; the time
        /// of day is kept. For a Monday asking for Monday, the day after is Tuesday and (1 - 2 + 7)
        /// % 7 = 6 more days reach the next Monday; for a Sunday asking for Monday, 0 days are
        /// added.
        /// </summary>
        public static DateTimeOffset GetNextWeekday(this DateTimeOffset date, DayOfWeek day, TimeZoneInfo timeZone)
        {
            var result = date.AddDays(1, timeZone);
            var daysToAdd = ((int)day - (int)result.DayOfWeek + 7) % 7;
            result = result.AddDays(daysToAdd);

            return timeZone == null ? result : result.WithOffsetOf(timeZone);
        }

        /// <summary>
        /// Max and Min throw InvalidOperationException when given no dates; DateTimeOffset compares
        /// instants, so offsets alone do not decide the order.
        /// </summary>
        public static DateTimeOffset MaxDate(params DateTimeOffset[] dates)
        {
            return dates.Max();
        }

        public static DateTimeOffset MinDate(params DateTimeOffset[] dates)
        {
            return dates.Min();
        }

        /// <summary>
        /// Midnight on the first of the month at the input's offset; timeZone only swaps the offset
        /// afterwards.
        /// </summary>
        public static DateTimeOffset GetMonthStart(this DateTimeOffset date, TimeZoneInfo timeZone = null)
        {
            var res = new DateTimeOffset(new DateTime(date.Year, date.Month, 1), date.Offset);
            if (timeZone != null)
            {
                res = res.WithOffsetOf(timeZone);
            }

            return res;
        }

        public static DateTimeOffset GetYearStart(this DateTimeOffset date, TimeZoneInfo timeZone = null)
        {
            var res = new DateTimeOffset(new DateTime(date.Year, 1, 1), date.Offset);
            if (timeZone != null)
            {
                res = res.WithOffsetOf(timeZone);
            }

            return res;
        }

        public static DateTimeOffset GetYearEnd(this DateTimeOffset date, TimeZoneInfo timeZone = null)
        {
            // The zone offset is chosen for midnight of the year's last day, and GetEndOfDay then
            // keeps that offset at 23:59:59.
            var res = new DateTimeOffset(new DateTime(date.Year, 12, 31), date.Offset);
            if (timeZone != null)
            {
                res = res.WithOffsetOf(timeZone);
            }

            return res.GetEndOfDay();
        }

        public static DateTimeOffset GetNextMonthStart(this DateTimeOffset date, TimeZoneInfo timeZone = null)
        {
            var res = new DateTimeOffset(new DateTime(date.Year, date.Month, 1), date.Offset).AddMonths(1);
            if (timeZone != null)
            {
                res = res.WithOffsetOf(timeZone);
            }

            return res;
        }

        public static DateTimeOffset GetMonthEnd(this DateTimeOffset date, TimeZoneInfo timeZone = null)
        {
            // One second before the next month's start, i.e. the month's last day at 23:59:59.
            return date.GetNextMonthStart(timeZone).AddSeconds(-1);
        }

        /// <summary>
        /// Clamps nthDay to the month's length, so 31 in a 30-day month gives day 30; the result is
        /// at midnight, and timeZone must not be null.
        /// </summary>
        public static DateTimeOffset GetThisMonthNthDayWithRounding(this DateTimeOffset date, int nthDay, TimeZoneInfo timeZone)
        {
            var daysInSameMont = DateTime.DaysInMonth(date.Year, date.Month);

            return new DateTimeOffset(new DateTime(date.Year, date.Month, Math.Min(nthDay, daysInSameMont)), date.Offset)
                .WithOffsetOf(timeZone);
        }

        /// <summary>
        /// Ends are inclusive, and a null period1End means period1 never ends. The result is true
        /// when period1 starts inside period2, ends inside it, or starts before it and ends after
        /// it or never. With day numbers, period1 3 to null against period2 1 to 10 passes the
        /// first test; period1 12 to null passes none, since lifted comparisons with null are
        /// false.
        /// </summary>
        public static bool DoPeriodsOverlap(
            DateTimeOffset period1Start,
            DateTimeOffset? period1End,
            DateTimeOffset period2Start,
            DateTimeOffset period2End)
        {
            return (period1Start >= period2Start && period1Start <= period2End) ||
                   period1End >= period2Start && period1End <= period2End ||
                   period1Start < period2Start && (period1End == null || period1End > period2End);
        }

        public static DateTimeOffset GetDateWithOffset(this DateTimeOffset datetime)
        {
            return new DateTimeOffset(datetime.Date, datetime.Offset);
        }

        /// <summary>
        /// Converts the instant into the zone and keeps only the calendar date.
        /// </summary>
        public static DateTime GetDateInTimeZone(this DateTimeOffset date, TimeZoneInfo timeZone)
        {
            return TimeZoneInfo.ConvertTime(date, timeZone).Date;
        }

        /// <summary>
        /// Drops fractional seconds, so a time such as 23:59:59.5 on the same day compares later
        /// than this end.
        /// </summary>
        public static DateTimeOffset GetEndOfDay(this DateTimeOffset date)
        {
            return new DateTimeOffset(date.Year, date.Month, date.Day, 23, 59, 59, date.Offset);
        }

        /// <summary>
        /// Takes the zone's offset at noon of that date rather than at 23:59:59.
        /// </summary>
        public static DateTimeOffset GetEndOfDayInTimeZone(this DateTime date, TimeZoneInfo timeZoneInfo)
        {
            var noon = new DateTime(date.Year, date.Month, date.Day, 12, 0, 0);

            return new DateTimeOffset(date.Year, date.Month, date.Day, 23, 59, 59, timeZoneInfo.GetUtcOffset(noon));
        }

        public static DateTimeOffset GetStartOfNextDay(this DateTimeOffset date)
        {
            return date.GetStartOfDay().AddDays(1);
        }

        public static DateTimeOffset GetStartOfDay(this DateTimeOffset date)
        {
            return new DateTimeOffset(date.Year, date.Month, date.Day, 0, 0, 0, date.Offset);
        }

        public static DateTimeOffset AddDays(
            this DateTimeOffset date,
            double days,
            TimeZoneInfo timeZone = null)
        {
            var res = date.AddDays(days);
            if (timeZone != null)
            {
                res = res.WithOffsetOf(timeZone);
            }

            return res;
        }

        public static DateTimeOffset WithOffsetOf(this DateTimeOffset date, TimeZoneInfo timeZone)
        {
            // Looks up the zone's offset for the same clock reading, which is then kept.
            return date.WithOffsetOf(timeZone.GetUtcOffset(date.DateTime));
        }

        /// <summary>
        /// Keeps the clock reading and replaces the offset, so the instant moves: 10:00 at +00:00
        /// becomes 10:00 at +02:00, two hours earlier in UTC.
        /// </summary>
        public static DateTimeOffset WithOffsetOf(this DateTimeOffset date, TimeSpan offset)
        {
            return new DateTimeOffset(date.DateTime, offset);
        }

        public static void ValidateDatesInterval(DateTimeOffset fromDate, DateTimeOffset? toDate)
        {
            // Compares calendar dates only, each in its own offset; a To date on the same day as
            // From fails, and a null toDate passes.
            if (toDate != null && fromDate.Date >= toDate.Value.Date)
            {
                throw new InvalidOperationException(
                    $"From date ({fromDate.Date}) should be less then To date ({toDate.Value.Date})");
            }
        }

        public static DateTimeOffset WithoutMillisecond(this DateTimeOffset date)
        {
            // Removes the millisecond component only; ticks below one millisecond stay, whereas
            // TruncateMilliseconds removes those and keeps the milliseconds.
            return date.AddMilliseconds(-date.Millisecond);
        }

        public static string FormatSqlCompatible(this DateTimeOffset dateTimeOffset)
        {
            // Invariant culture keeps digits and separators independent of the thread's culture.
            return dateTimeOffset.ToString("yyyy-MM-dd HH:mm:ss.fff zzz", CultureInfo.InvariantCulture);
        }

        public static DateTimeOffset AddWeeks(this DateTimeOffset dateTimeOffset, int weeksCount)
        {
            return dateTimeOffset.AddDays(weeksCount * DaysInWeek);
        }

        /// <summary>
        /// Monday of the given ISO week at midnight with zero offset; ISOWeek.ToDateTime rejects
        /// week numbers the year does not have.
        /// </summary>
        public static DateTimeOffset GetFirstDateByWeekNumber(int sourceWeekNumber, int year)
        {
            var dateTimeWithCorrectYear = ISOWeek.ToDateTime(year, sourceWeekNumber, DayOfWeek.Monday);

            return GetStartOfDay(
                dateTimeWithCorrectYear.Year,
                dateTimeWithCorrectYear.Month,
                dateTimeWithCorrectYear.Day);
        }

        public static DateTimeOffset GetDateByByWeekAndDayNumber(int year, int weekNumber, DayOfWeek dayOfWeek)
        {
            var dateTimeWithCorrectYear = ISOWeek.ToDateTime(year, weekNumber, dayOfWeek);

            return GetStartOfDay(
                dateTimeWithCorrectYear.Year,
                dateTimeWithCorrectYear.Month,
                dateTimeWithCorrectYear.Day);
        }

        /// <summary>
        /// Takes the week number and year from ISOWeek.GetWeekOfYearModel, steps back one year and
        /// rebuilds the same weekday in that week, at midnight with zero offset.
        /// </summary>
        public static DateTimeOffset GetPreviousYearDateOfSameWeekAndDay(DateTime date)
        {
            var sameDayOfWeekOfPreviousYear = ISOWeek.GetWeekOfYearModel(date);

            return GetDateByByWeekAndDayNumber(
                sameDayOfWeekOfPreviousYear.ActualYear - 1,
                sameDayOfWeekOfPreviousYear.WeekNumber,
                date.DayOfWeek);
        }

        public static DateTimeOffset GetStartOfDayInTimeZone(this DateTime date, TimeZoneInfo timeZoneInfo)
        {
            // The offset is the zone's offset at the start of that day.
            var dateWithoutTimeLocal = new DateTime(date.Year, date.Month, date.Day);

            return new DateTimeOffset(
                date.Year,
                date.Month,
                date.Day,
                0,
                0,
                0,
                timeZoneInfo.GetUtcOffset(dateWithoutTimeLocal));
        }

        public static DateTimeOffset GetStartOfDay(int year, int month, int day, TimeZoneInfo timeZoneInfo)
        {
            var dateWithoutTimeLocal = new DateTime(year, month, day);

            return new DateTimeOffset(
                year,
                month,
                day,
                0,
                0,
                0,
                timeZoneInfo.GetUtcOffset(dateWithoutTimeLocal));
        }

        public static DateTimeOffset GetStartOfDay(int year, int month, int day, TimeSpan offset = default)
        {
            return new DateTimeOffset(
                year,
                month,
                day,
                0,
                0,
                0,
                offset);
        }

        public static DateTimeOffset TruncateMilliseconds(this DateTimeOffset dateTime)
        {
            return dateTime.Truncate(TimeSpan.FromMilliseconds(1));
        }

        /// <summary>
        /// Rounds down to a multiple of timeSpan on the clock ticks, so the local clock reading is
        /// aligned: with 15 minutes, 10:07:30 becomes 10:00:00. A zero span, MinValue and MaxValue
        /// are returned unchanged.
        /// </summary>
        public static DateTimeOffset Truncate(this DateTimeOffset dateTime, TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero)
            {
                return dateTime;
            }

            if (dateTime == DateTimeOffset.MinValue || dateTime == DateTimeOffset.MaxValue)
            {
                return dateTime;
            }

            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }

        /// <summary>
        /// These DateTime helpers build new DateTime values, whose Kind is Unspecified, and drop
        /// the time of day.
        /// </summary>
        public static DateTime GetNextMonthStart(this DateTime date)
        {
            return date.GetMonthStart().AddMonths(1);
        }

        public static DateTime GetNextDayStart(this DateTime date)
        {
            return date.Date.AddDays(1);
        }

        public static DateTime GetMonthStart(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static Range<DateTimeOffset> GetDayStartEndRange(this DateTimeOffset date)
        {
            var start = date.GetStartOfDay();
            var end = start.GetEndOfDay();
            return new Range<DateTimeOffset>(start, end);
        }

        /// <summary>
        /// One value per midnight from From's date to To's date inclusive, and none when To's date
        /// comes first. Each unspecified-kind DateTime converts implicitly to DateTimeOffset,
        /// taking the machine's local offset rather than the range's.
        /// </summary>
        public static IList<DateTimeOffset> GetDatesInRange(Range<DateTimeOffset> range)
        {
            var dates = new List<DateTimeOffset>();

            for (var date = range.From.Date; date <= range.To.Date; date = date.AddDays(1))
            {
                dates.Add(date);
            }

            return dates;
        }

        public static HashSet<DayOfWeek> AllDaysOfWeek = new HashSet<DayOfWeek>
        {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday,
            DayOfWeek.Sunday
        };

        /// <summary>
        /// WeekDays and WeekEndDays together cover exactly the days in AllDaysOfWeek.
        /// </summary>
        public static HashSet<DayOfWeek> WeekDays = new HashSet<DayOfWeek>
        {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday
        };

        public static HashSet<DayOfWeek> WeekEndDays = new HashSet<DayOfWeek>
        {
            DayOfWeek.Saturday,
            DayOfWeek.Sunday
        };
    }
}
