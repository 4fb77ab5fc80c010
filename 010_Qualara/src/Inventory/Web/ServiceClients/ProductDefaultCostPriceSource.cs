/*
 * Gives the default cost price of one product within one organizational unit.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductDefaultCostPriceSource
    {
        public decimal DefaultCostPrice { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int ProductId { get; set; }
    }
}
