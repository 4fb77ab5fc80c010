/*
 * Holds the id of an exchange label to add to a sale item.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSaleItemExchangeLabelModel
    {
        public int ExchangeLabelId { get; set; }
    }
}
