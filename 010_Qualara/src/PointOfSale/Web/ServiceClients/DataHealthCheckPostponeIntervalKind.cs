/*
 * Postpone intervals for a data health check, ordered from shortest up to Never.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DataHealthCheckPostponeIntervalKind
{
    OndDay = 1,
    OneWeek = 2,
    TwoWeeks = 3,
    OneMonth = 4,
    HalfYear = 5,
    Never = 6,
}
