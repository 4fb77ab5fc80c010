/*
 * Describes one product image by media item id, order, primary flag and alt text. A
 * ProductVariantId, when set, ties the image to a variant.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Diagnostics.DebuggerDisplay("ProductImage Id={Id}")]
    public class ProductImage
    {
        public string AlternativeText { get; set; }
        public int Id { get; set; }
        public bool IsPrimary { get; set; }
        public int MediaItemId { get; set; }
        public int Order { get; set; }
        public int? ProductVariantId { get; set; }
    }
}
