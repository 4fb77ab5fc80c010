using System;

namespace Qualara.Core.Util
{
    public static class BusinessDaysUtils
    {
        /// <summary>
        /// Adds the given number of business days to the <see cref="DateTimeOffset"/>.
        /// </summary>
        /// <param name="date">The date to be changed.</param>
        /// <param name="days">Number of business days to be added.</param>
        /// <returns>A <see cref="DateTimeOffset"/> increased by a given number of business days.</returns>
        public static DateTimeOffset AddBusinessDays(this DateTimeOffset date, int days)
        {
            if (days < 0)
            {
                throw new ArgumentException("days cannot be negative", nameof(days));
            }

            // Returning early here means a weekend date stays unchanged when zero days are added.
            if (days == 0) return date;

            // A weekend start first moves to Monday, and that move uses up one of the days.
            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                date = date.AddDays(2);
                days -= 1;
            }
            else if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                date = date.AddDays(1);
                days -= 1;
            }

            // Every 5 business days is one full week. For example, 12 days gives 14 calendar days
            // with 2 days left over.
            date = date.AddDays(days / 5 * 7);
            int extraDays = days % 5;

            // If the leftover days would pass Friday (DayOfWeek 5), the 2 weekend days are skipped
            // as well. For example, Thursday plus 3 days lands on Tuesday.
            if ((int) date.DayOfWeek + extraDays > 5)
            {
                extraDays += 2;
            }

            return date.AddDays(extraDays);
        }

        /// <summary>
        /// Calculates number of business days, taking into account:
        ///  - weekends (Saturdays and Sundays)
        /// </summary>
        /// <param name="start">The first day in the interval.</param>
        /// <param name="end">The last day in the interval.</param>
        /// <returns>Number of business days during the 'span'.</returns>
        public static int GetBusinessDays(DateTime start, DateTime end)
        {
            // Weekend endpoints are moved inward to the nearest weekday: the start moves forward
            // and the end moves back.
            if (start.DayOfWeek == DayOfWeek.Saturday)
            {
                start = start.AddDays(2);
            }
            else if (start.DayOfWeek == DayOfWeek.Sunday)
            {
                start = start.AddDays(1);
            }

            if (end.DayOfWeek == DayOfWeek.Saturday)
            {
                end = end.AddDays(-1);
            }
            else if (end.DayOfWeek == DayOfWeek.Sunday)
            {
                end = end.AddDays(-2);
            }

            // The cast truncates, so any time-of-day difference is dropped.
            int diff = (int) end.Subtract(start).TotalDays;

            // Each full week counts 5 days, and the remainder is taken as weekdays. For example,
            // Monday to the next Wednesday gives diff 9, so 5 + 2 = 7.
            int businessDays = (diff / 7 * 5) + (diff % 7);

            // A remainder that wraps across a weekend counts Saturday and Sunday, so 2 is
            // subtracted. For example, Friday to Monday gives 3 - 2 = 1.
            if (end.DayOfWeek < start.DayOfWeek)
            {
                return businessDays - 2;
            }

            return businessDays;
        }

        public static DateTimeOffset MoveToMondayIfWeekend(this DateTimeOffset date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday) return date.AddDays(2);

            if (date.DayOfWeek == DayOfWeek.Sunday) return date.AddDays(1);

            return date;
        }
    }
}
