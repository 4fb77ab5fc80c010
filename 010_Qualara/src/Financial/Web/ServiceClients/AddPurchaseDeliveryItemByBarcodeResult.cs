/*
 * Result carrying one purchase delivery item, which may be null.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AddPurchaseDeliveryItemByBarcodeResult
    {
        public PurchaseDeliveryItem? Item { get; set; }
    }
}
