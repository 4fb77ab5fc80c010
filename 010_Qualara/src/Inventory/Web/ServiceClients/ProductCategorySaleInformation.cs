/*
 * Holds free-form Text attached to one ProductCategory, identified by Id, with no logic of its
 * own.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductCategorySaleInformation Id={Id}")]
    public class ProductCategorySaleInformation
    {
        public int Id { get; set; }
        public ProductCategory ProductCategory { get; set; }
        public string Text { get; set; }
    }
}
