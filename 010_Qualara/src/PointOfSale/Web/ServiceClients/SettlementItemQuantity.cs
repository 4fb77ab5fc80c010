/*
 * Pairs a count with the settlement item type it applies to.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementItemQuantity
    {
        public int Quantity { get; set; }

        public SettlementItemType Type { get; set; }
    }
}
