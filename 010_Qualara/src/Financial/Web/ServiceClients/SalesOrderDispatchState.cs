/*
 * Tells how far a sales order is dispatched: none, partly or fully.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderDispatchState
{
    None = 1,
    PartlyDispatched = 2,
    FullyDispatched = 3,
}
