/*
 * The only usage kind for a financial period: the end-of-year operation.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum FinancialPeriodUsageKind
    {
        UseInEndOfYearOperation = 1
    }
}
