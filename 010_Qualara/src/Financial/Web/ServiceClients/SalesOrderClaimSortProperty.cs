/*
 * Lists the sort keys for sales order claims, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderClaimSortProperty
{
    CreatedAt = 1,
    ClosedAt = 2,
    ItemDisplayName = 3,
    State = 4,
}
