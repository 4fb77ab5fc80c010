/*
 * A related-product record as settable properties. Each link appears both as an id and as an
 * object (ProductId/Product, VariantId/Variant, RelationTypeId/RelationType). Nullable annotations
 * are off, so the references carry no null marking.
 */
#nullable disable
namespace Qualara.Inventory.Web.ServiceClients;

public interface IRelatedProduct
{
    bool AddAutomatically { get; set; }

    bool AddAutomaticallyOnPurchase { get; set; }

    int Id { get; set; }

    bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }

    int Order { get; set; }

    decimal? Price { get; set; }

    decimal? PricePercent { get; set; }

    Product Product { get; set; }

    int ProductId { get; set; }

    decimal Quantity { get; set; }

    ProductRelationType RelationType { get; set; }

    int? RelationTypeId { get; set; }

    bool ShouldScaleWithMainProductQuantity { get; set; }

    ProductVariant Variant { get; set; }

    int? VariantId { get; set; }
}
