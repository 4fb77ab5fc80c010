/*
 * Holds source-type strings for purchase deliveries and their items; each value equals its entity
 * name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PurchaseDeliveryConstants
{
    public const string PurchaseDeliveryItemSourceType = "PurchaseDeliveryItem";
    public const string PurchaseDeliverySourceType = "PurchaseDelivery";
}
