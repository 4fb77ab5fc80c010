using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains an inventory claim.
    /// </summary>
    [DebuggerDisplay("InventoryClaim Id={Id}")]
    public class InventoryClaim
    {
        /// <summary>
        /// The entry's purchase price.
        /// </summary>
        public decimal? CostPrice { get; set; }

        /// <summary>
        /// Modification info for the created and updated properties
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }

        /// <summary>
        /// The entry's (inventory claim) ID.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The ID of the ou claim is done with.
        /// </summary>
        public int OrganizationalUnitId { get; set; }

        /// <summary>
        /// Indicates what is the source of the claim
        /// </summary>
        public ClaimOwnerReference OwnerReference { get; set; }

        /// <summary>
        /// The fetched product. <see cref="ProductId" /> represents the ID of this product.
        /// </summary>
        public Product Product { get; set; }

        /// <summary>
        /// The product ID.
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// The fetched product's instance. <see cref="ProductInstanceId" /> represents the ID of this product instance.
        /// </summary>
        public ProductInstance ProductInstance { get; set; }

        /// <summary>
        /// The ID of the product instance.
        /// </summary>
        public int? ProductInstanceId { get; set; }

        /// <summary>
        /// The fetched product's variant. <see cref="ProductVariantId" /> represents the ID of this variant.
        /// </summary>
        public ProductVariant ProductVariant { get; set; }

        /// <summary>
        /// The ID of the product variant.
        /// </summary>
        public int? ProductVariantId { get; set; }

        /// <summary>
        /// The entry's quantity.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Reason text of the claim
        /// </summary>
        public string ReasonText { get; set; }

        /// <summary>
        /// The entry's (intended) sales price.
        /// </summary>
        public decimal SalesPrice { get; set; }

        /// <summary>
        /// In case the claim is coming from scanning this property contais information where the barcode appeared
        /// </summary>
        public ClaimSourceReference SourceReference { get; set; }

        /// <summary>
        /// The fetched stock draft entry.
        /// </summary>
        public StockDraftEntry StockDraftEntry { get; set; }

        /// <summary>
        /// Modification info for the created and updated properties
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
}
