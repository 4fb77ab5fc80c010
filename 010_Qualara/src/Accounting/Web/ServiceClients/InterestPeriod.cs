/*
 * Interest periods from Month 1 through Quarter and HalfYear to Year 4.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum InterestPeriod
{
    Month = 1,
    Quarter,
    HalfYear,
    Year,
}
