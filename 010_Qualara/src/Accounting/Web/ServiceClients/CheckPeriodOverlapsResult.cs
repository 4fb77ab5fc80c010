/*
 * Holds the outcome of a period overlap check: a validity flag and the overlapping FinancialPeriod
 * entries, which start as an empty list.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CheckPeriodOverlapsResult
    {
        public bool IsValid { get; set; }
        public IList<FinancialPeriod> OverlappedPeriods { get; set; }

        public CheckPeriodOverlapsResult()
        {
            OverlappedPeriods = new List<FinancialPeriod>();
        }
    }
}
