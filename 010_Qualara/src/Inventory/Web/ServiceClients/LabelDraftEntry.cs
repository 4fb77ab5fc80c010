/*
 * Holds one line of a label draft: the product with its instance, variant and barcode, a price
 * type, a nullable sales price, an integer quantity and instalment details.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("LabelDraftEntry Id={Id}")]
    public class LabelDraftEntry
    {
        public ProductBarCode BarCode { get; set; }
        public int Id { get; set; }
        public LabelDraftEntryInstalmentDetails InstalmentDetails { get; set; }
        public LabelDraft LabelDraft { get; set; }
        public SalesPriceType PriceType { get; set; }
        public Product Product { get; set; }
        public ProductInstance ProductInstance { get; set; }
        public ProductVariant ProductVariant { get; set; }
        /// <summary>
        /// Quantity is an int, whereas candidate counts are decimal.
        /// </summary>
        public int Quantity { get; set; }
        public decimal? SalesPrice { get; set; }
    }
}
