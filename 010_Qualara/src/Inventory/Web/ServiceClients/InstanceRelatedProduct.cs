using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains the product with variant of the product instance, quantity and differentiated sales price information.
    /// </summary>
    [DebuggerDisplay("InstanceRelatedProduct Id={Id}")]
    public class InstanceRelatedProduct
    {
        /// <summary>
        /// True, if the product is to be added to the invoice automatically, if the related instance is added to it.
        /// </summary>
        public bool AddAutomatically { get; set; }

        /// <summary>
        /// True, if the product is to be added to the invoice automatically, if the related instance is added to it and the instance is purchased.
        /// Only valid, in a non-purchase case the AddAutomatically property is relevant.
        /// </summary>
        public bool AddAutomaticallyOnPurchase { get; set; }

        /// <summary>
        /// Modification info for the creation.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }

        /// <summary>
        /// The ID of the instance-related product.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// True if the relation needs to be printed on receipt or invoice.
        /// </summary>
        public bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }

        /// <summary>
        /// Indicates the order of the InstanceRelatedProduct
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// The fixed price which should be used for this product. See also
        /// <see cref="PricePercent"/>.
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// In case the price is not defined here the price should be determined as a product of <see cref="PricePercent"/> (value between 0 and 1) multiplied with the sales price
        /// of the related product (<see cref="Product"/>). Will only be used if <see cref="Price"/> is not defined (<see langword="null"/>).
        /// </summary>
        public decimal? PricePercent { get; set; }

        /// <summary>
        /// The fetched product. <see cref="ProductId"/> represents the ID of this product.
        /// </summary>
        public Product Product { get; set; }

        /// <summary>
        /// The product which is supposed to be displayed in relation to the instance.
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// The fetched product instance. <see cref="ProductInstanceId"/> represents the ID of this product instance.
        /// </summary>
        public ProductInstance ProductInstance { get; set; }

        /// <summary>
        /// The ID of the product instance (i.e., the instance to which this product relation pertains).
        /// </summary>
        public int ProductInstanceId { get; set; }

        /// <summary>
        /// The quantity of the related product (corresponding to at least one instance).
        /// May be overridden by another instance-related product with the same product ID and
        /// the same non-unefined variant ID if this instance-related product's relation is unacquired.
        /// The quantity is a non-negative value.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// The fetched relation type. <see cref="RelationTypeId"/> represents the ID of this relation type.
        /// </summary>
        public ProductRelationType RelationType { get; set; }

        /// <summary>
        /// The type of the instance-related product. This type describes the relation between the product instance and product
        /// and, thus, affects the meaning and utilization of this relation.
        /// </summary>
        public int? RelationTypeId { get; set; }

        /// <summary>
        /// Whether the quantity is to be scaled with the main product's quantity.
        /// </summary>
        public bool ShouldScaleWithMainProductQuantity { get; set; }

        /// <summary>
        /// Modification info for the last update.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }

        /// <summary>
        /// The fetched variant. <see cref="VariantId"/> represents the ID of this variant.
        /// </summary>
        public ProductVariant Variant { get; set; }

        /// <summary>
        /// The optional variant ID of the related product.
        /// </summary>
        public int? VariantId { get; set; }
    }
}
