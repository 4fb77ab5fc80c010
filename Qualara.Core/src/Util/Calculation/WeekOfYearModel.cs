/*
 * Holds an ISO week number, the date's calendar Year and the ActualYear that owns the week.
 */
namespace Qualara.Core.Util.Calculation
{
    public record WeekOfYearModel(int WeekNumber, int Year, int ActualYear)
    {
        public bool IsNextYear => ActualYear > Year;

        public bool IsPreviousYear => ActualYear < Year;
    }
}
