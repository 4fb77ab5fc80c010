/*
 * Partial update for a related product of a product instance, typed against ProductInstanceModel;
 * its members match those of ChangeCategoryRelatedProductModelUpdate one for one.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeInstanceRelatedProductModelUpdate
    : IModelUpdateContract<ProductInstanceModel>
{
    public Optional<bool> AddAutomatically { get; set; }
    public Optional<bool> AddAutomaticallyOnPurchase { get; set; }
    public Optional<bool> IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    public Optional<int> Order { get; set; }
    public Optional<decimal?> Price { get; set; }
    public Optional<decimal?> PricePercent { get; set; }
    public Optional<int> ProductId { get; set; }
    public Optional<decimal> Quantity { get; set; }
    /// <summary>
    /// Required target id; every other member is optional.
    /// </summary>
    public required int RelatedProductId { get; set; }
    public Optional<int?> RelationTypeId { get; set; }
    public Optional<bool> ShouldScaleWithMainProductQuantity { get; set; }
    /// <summary>
    /// Null is a valid carried value here, since the inner type is int?.
    /// </summary>
    public Optional<int?> VariantId { get; set; }
}
