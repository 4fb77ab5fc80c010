/*
 * Links a product category to a supplement set through both object references and integer ids,
 * with Order for ranking. Nothing here keeps each id matching its object.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductCategorySupplementSetReference Id={Id}")]
    public class ProductCategorySupplementSetReference
    {
        public ProductCategory Category { get; set; }
        public int CategoryId { get; set; }
        public int Id { get; set; }
        public int Order { get; set; }
        public ProductSupplementSet SupplementSet { get; set; }
        public int SupplementSetId { get; set; }
    }
}
