/*
 * Gives the readiness status: not relevant, ok, promised soon, or deadline missed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderReadinessStatusKind
{
    NotRelevant = 1,
    Ok = 2,
    IsPromisedSoon = 3,
    IsDeadlineMissed = 4,
}
