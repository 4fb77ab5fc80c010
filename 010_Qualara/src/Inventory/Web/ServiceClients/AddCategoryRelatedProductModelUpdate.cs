/*
 * Holds the values for adding a related product to a product category, and is tied to
 * ProductCategory through the generic update-contract interface. Members marked required must
 * appear in every object initializer. Price, price percent, relation type, scaling and variant are
 * wrapped in Optional instead.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddCategoryRelatedProductModelUpdate : IModelUpdateContract<ProductCategory>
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
