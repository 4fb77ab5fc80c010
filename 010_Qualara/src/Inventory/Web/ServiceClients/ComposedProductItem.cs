/*
 * One component of a composed product: a product and variant with decimal quantity, an Order
 * position, a nullable extra price percentage and flags for mandatory use and printing on
 * receipts.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("ComposedProductItem Id={Id}")]
    public class ComposedProductItem
    {
        public decimal? AdditionalPricePercent { get; set; }
        public int Id { get; set; }
        public bool IsMandatoryInRelatedProduct { get; set; }
        public bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }
        public int Order { get; set; }
        public Product Product { get; set; }
        public ProductVariant ProductVariant { get; set; }
        public decimal Quantity { get; set; }
    }
}
