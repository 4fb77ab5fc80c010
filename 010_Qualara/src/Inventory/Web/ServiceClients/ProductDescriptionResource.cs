/*
 * Holds one localized description of a product, keyed by product, culture name and organizational
 * unit (OuId), with the text in LocalizedValue.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductDescriptionResource Id={Id}")]
    public class ProductDescriptionResource
    {
        public string CultureName { get; set; }
        public int Id { get; set; }
        public string LocalizedValue { get; set; }
        public int OuId { get; set; }
        public Product Product { get; set; }
        public int ProductId { get; set; }
    }
}
