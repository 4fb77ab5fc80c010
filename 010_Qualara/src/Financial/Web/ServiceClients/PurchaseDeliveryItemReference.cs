/*
 * Points to a purchase delivery and one of its items; both ids are nullable, the identifier is a
 * string.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PurchaseDeliveryItemReference
    {
        public int? PurchaseDeliveryId { get; set; }
        public string PurchaseDeliveryIdentifier { get; set; }
        public int? PurchaseDeliveryItemId { get; set; }
    }
}
