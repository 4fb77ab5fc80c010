/*
 * Holds a purchase price and a VAT rate, which may be null.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstancePurchasePrice
    {
        public decimal Price { get; set; }

        public decimal? VatRate { get; set; }
    }
}
