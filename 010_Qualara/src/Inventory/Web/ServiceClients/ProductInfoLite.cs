/*
 * Gives a minimal product projection: id, identifier, display name, category id and ProductKind,
 * as listed in ProductInfoLitePageResult.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInfoLite
    {
        public int CategoryId { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public string Identifier { get; set; }
        public ProductKind Kind { get; set; }
    }
}
