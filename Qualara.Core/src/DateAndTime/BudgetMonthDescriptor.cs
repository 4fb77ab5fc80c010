/*
 * Describes one calendar month by its year, month number, start and end moments, and the ISO week
 * numbers of its first and last day. Week numbers that ISO assigns to a neighbouring year are
 * replaced, so First and Last stay within the range of weeks that the month's year has.
 */
using System;
using Qualara.Core.Util;

namespace Qualara.Core.DateAndTime
{
    public class BudgetMonthDescriptor
    {
        public BudgetMonthDescriptor(int year, int month)
        {
            Year = year;
            Month = month;
            MonthStart = DateUtils.GetStartOfDay(year, month, 1);
            MonthEnd = DateUtils.GetMonthEnd(MonthStart);

            First = GetNormalizeWeekNumber(ISOWeek.GetWeekOfYearModel(MonthStart.Date));
            Last = GetNormalizeWeekNumber(ISOWeek.GetWeekOfYearModel(MonthEnd.Date));
        }

        public int Year { get; }
        public int Month { get; }
        public int First { get; }
        public int Last { get; }
        public DateTimeOffset MonthStart { get; }
        public DateTimeOffset MonthEnd { get; }

        private int GetNormalizeWeekNumber(Qualara.Core.Util.Calculation.WeekOfYearModel weekOfYearModel)
        {
            // When a month-end date falls into the next ISO year, the last week count of the year
            // stored in the model is used instead.
            if (weekOfYearModel.IsNextYear)
            {
                return Util.ISOWeek.GetWeeksInYear(weekOfYearModel.Year);
            }

            // Early days that ISO places in the previous year count as week 1.
            if (weekOfYearModel.IsPreviousYear)
            {
                return 1;
            }

            return weekOfYearModel.WeekNumber;
        }
    }
}
