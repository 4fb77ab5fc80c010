/*
 * Tells how far a purchase order is delivered: none, partly or fully.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseOrderDeliveryState
{
    None = 1,
    PartlyDelivered = 2,
    FullyDelivered = 3,
}
