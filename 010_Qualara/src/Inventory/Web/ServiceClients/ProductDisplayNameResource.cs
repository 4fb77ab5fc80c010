/*
 * Holds one localized display name of a product, keyed by product, culture name and OuId, with the
 * text in LocalizedValue.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductDisplayNameResource Id={Id}")]
    public class ProductDisplayNameResource
    {
        public string CultureName { get; set; }
        public int Id { get; set; }
        public string LocalizedValue { get; set; }
        public int OuId { get; set; }
        public Product Product { get; set; }
        public int ProductId { get; set; }
    }
}
