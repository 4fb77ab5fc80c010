/*
 * Lists purchase delivery states, from Draft = 1 to Discarded = 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseDeliveryState
{
    Draft = 1,
    Processed = 2,
    InStock = 3,
    Discarded = 4,
}
