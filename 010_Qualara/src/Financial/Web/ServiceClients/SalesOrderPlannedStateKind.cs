/*
 * Gives the planning state of a sales order, from No = 1 to Planned = 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderPlannedStateKind
{
    No = 1,
    NotAssigned = 2,
    Assigned = 3,
    Planned = 4,
}
