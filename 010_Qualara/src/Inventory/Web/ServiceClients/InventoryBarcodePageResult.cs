using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains the result of a get inventory barcodes request.
    /// </summary>
    public class InventoryBarcodePageResult : IPageResult<ProductBarCode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryBarcodePageResult"/> class.
        /// </summary>
        public InventoryBarcodePageResult()
        {
            // Starts empty so an empty page is an empty list, not null.
            Entries = [];
        }

        /// <summary>
        /// All fetched entries.
        /// </summary>
        public System.Collections.Generic.IList<ProductBarCode> Entries { get; set; }

        /// <summary>
        /// The overall number of entries.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
