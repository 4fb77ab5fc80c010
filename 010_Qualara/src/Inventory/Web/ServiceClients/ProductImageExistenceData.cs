/*
 * Holds three image-presence flags set independently. Nothing here derives
 * HasImagesOrVariantsWithImages from the other two.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductImageExistenceData
    {
        public bool HasImagesOrVariantsWithImages { get; set; }
        public bool HasProductImages { get; set; }
        public bool HasVariantsWithImages { get; set; }
    }
}
