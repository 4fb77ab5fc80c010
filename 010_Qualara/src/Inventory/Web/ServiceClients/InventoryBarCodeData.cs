using System.IO.Compression;
using System.Xml.XPath;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains the informtion of an inventory barcode.
    /// </summary>
    public class InventoryBarCodeData
    {
        /// <summary>
        /// Indicates the barcode.
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// Provides information about an instance in case its available for the barcode.
        /// </summary>
        public ProductInstanceInfo Instance { get; set; }

        /// <summary>
        /// Provides information about a product in case its available for the barcode.
        /// </summary>
        public ProductInfo Product { get; set; }

        /// <summary>
        /// Provides information about a variant in case its available for the barcode.
        /// </summary>
        public ProductVariantInfo Variant { get; set; }

    }
}
