/*
 * Gives the readiness of a sales order: ready, partly ready, not ready, or not relevant.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderReadinessKind
{
    Ready = 1,
    PartlyReady = 2,
    NotReady = 3,
    NotRelevant = 4,
}
