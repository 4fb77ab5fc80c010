/*
 * Does ISO 8601 week arithmetic, with Monday as day 1 and Sunday as day 7 through GetWeekday.
 * GetWeekOfYearModel computes a raw week number and uses GetWeeksInYear to move a raw week of 0,
 * or one past the year's last week, into the neighbouring year. ToDateTime goes the other way,
 * from year, week and weekday to a date.
 */
using Qualara.Core.Util.Calculation;
using System;

namespace Qualara.Core.Util
{
    public static class ISOWeek
    {
        private const int WeeksInLongYear = 53;

        private const int WeeksInShortYear = 52;

        public const int MinWeekNumber = 1;

        public const int MaxWeekNumber = WeeksInLongYear;

        public static WeekOfYearModel GetWeekOfYearModel(DateTime date)
        {
            int weekNumber = GetWeekNumber(date);

            int year = date.Year;
            // A raw week of 0 means the previous year's last week: 2021-01-01, a Friday, gives (1
            // - 5 + 10) / 7 = 0, so the result is week 53 of ActualYear 2020 with Year 2021.
            if (weekNumber < MinWeekNumber)
            {
                int previousYear = date.Year - 1;
                return new WeekOfYearModel(GetWeeksInYear(previousYear), year, previousYear);
            }
            else if (weekNumber > GetWeeksInYear(date.Year))
            {
                // A raw week past the year's count is week 1 of the next year: 2024-12-30, a
                // Monday, gives (365 - 1 + 10) / 7 = 53, but 2024 has 52 weeks.
                int nextYear = year + 1;
                return new WeekOfYearModel(MinWeekNumber, year, nextYear);
            }
            else
            {
                return new WeekOfYearModel(weekNumber, year, year);
            }
        }

        public static int GetWeeksInYear(int year)
        {
            // P gives the weekday of 31 December, with 0 for Sunday; a year has 53 weeks when it
            // ends on a Thursday or the previous year ends on a Wednesday, e.g. P(2020) = 4.
            static int P(int y) => (y + y / 4 - y / 100 + y / 400) % 7;
            if (P(year) == 4 || P(year - 1) == 3)
            {
                return WeeksInLongYear;
            }

            return WeeksInShortYear;
        }

        public static DateTime ToDateTime(int year, int week, DayOfWeek dayOfWeek)
        {
            if (week < MinWeekNumber || week > WeeksInLongYear)
            {
                throw new ArgumentOutOfRangeException(nameof(week));
            }

            if (dayOfWeek < System.DayOfWeek.Sunday || (int)dayOfWeek > 7)
            {
                throw new ArgumentOutOfRangeException(nameof(dayOfWeek));
            }

            // 4 January always lies in week 1: for Monday of week 1 in 2020, 4 January is a
            // Saturday, 7 + 1 - (6 + 3) = -1, and 1 January plus -2 days gives 2019-12-30.
            DateTime jan4 = new(year, 1, 4);

            int iSOweek4dayNr = GetWeekday(jan4.DayOfWeek) + 3;
            int dayOfYear = week * 7 + GetWeekday(dayOfWeek) - iSOweek4dayNr;

            return new DateTime(year, 1, 1).AddDays(dayOfYear - 1);
        }

        private static int GetWeekNumber(DateTime date) => (date.DayOfYear - GetWeekday(date.DayOfWeek) + 10) / 7;

        private static int GetWeekday(DayOfWeek dayOfWeek) => dayOfWeek == DayOfWeek.Sunday ? 7 : (int)dayOfWeek;
    }
}
