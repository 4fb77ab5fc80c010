/*
 * Holds a product location with its available count and a nullable organizational unit id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class LocationAndAvailability
    {
        public decimal AvailableCount { get; set; }
        public ProductLocation Location { get; set; }
        public int? OrganizationalUnitId { get; set; }
    }
}
