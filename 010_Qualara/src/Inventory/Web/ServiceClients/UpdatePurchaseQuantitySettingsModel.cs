/*
 * Model holding a minimum and maximum purchase quantity, a nullable delivery packet size and a
 * warning flag, with no required members.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdatePurchaseQuantitySettingsModel
    {
        public int? DeliveryPacketSize { get; set; }
        public int MaxQuantity { get; set; }
        public int MinQuantity { get; set; }
        public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
    }
}
