/*
 * The only sort field for financial period parts: the start date.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum FinancialPeriodPartSortProperty
    {
        StartDate = 1
    }
}
