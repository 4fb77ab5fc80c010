/*
 * Lists purchase order states, from Draft = 1 through Discarded = 5.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseOrderState
{
    Draft = 1,
    PendingApproval = 2,
    Ordered = 3,
    Completed = 4,
    Discarded = 5,
}
