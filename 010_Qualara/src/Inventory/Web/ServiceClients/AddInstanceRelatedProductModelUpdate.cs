/*
 * Holds the values for adding a related product to a product instance, as an update contract for
 * ProductInstanceModel; its members match the category and product versions. Required members must
 * be set in every initializer, and the rest are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddInstanceRelatedProductModelUpdate : IModelUpdateContract<ProductInstanceModel>
{
    public required bool AddAutomatically { get; set; }
    public required bool AddAutomaticallyOnPurchase { get; set; }
    public required bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    public required int Order { get; set; }
    public Optional<decimal> Price { get; set; }
    public Optional<decimal> PricePercent { get; set; }
    public required int ProductId { get; set; }
    public required decimal Quantity { get; set; }
    public Optional<int> RelationTypeId { get; set; }
    public Optional<bool> ShouldScaleWithMainProductQuantity { get; set; }
    public Optional<int> VariantId { get; set; }
}
