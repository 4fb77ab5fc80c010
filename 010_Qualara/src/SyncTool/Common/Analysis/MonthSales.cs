/*
 * Records one calendar month's sold quantity and days out, and derives the month's length and
 * first day.
 */
using System;

namespace Qualara.SyncTool.Common.Analysis
{
    public sealed record MonthSales(
        int Year,
        int Month,
        decimal Sold,
        int DaysOut)
    {
        public int Days => DateTime.DaysInMonth(Year, Month);

        public DateTime Start => new DateTime(Year, Month, 1);
    }
}
