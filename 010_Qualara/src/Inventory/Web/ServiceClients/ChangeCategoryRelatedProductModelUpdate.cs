/*
 * Partial update for a category-related product, typed against ProductCategory through
 * IModelUpdateContract.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeCategoryRelatedProductModelUpdate
    : IModelUpdateContract<ProductCategory>
{
    public Optional<bool> AddAutomatically { get; set; }
    public Optional<bool> AddAutomaticallyOnPurchase { get; set; }
    public Optional<bool> IsPrintOnReceiptOrInvoiceNeeded { get; set; }
    public Optional<int> Order { get; set; }
    /// <summary>
    /// The inner decimal? lets null be carried as a value, unlike the plain decimal of Quantity.
    /// </summary>
    public Optional<decimal?> Price { get; set; }
    public Optional<decimal?> PricePercent { get; set; }
    public Optional<int> ProductId { get; set; }
    public Optional<decimal> Quantity { get; set; }
    /// <summary>
    /// This is the only required member, so every update names the related product it targets; all
    /// the others are wrapped in Optional.
    /// </summary>
    public required int RelatedProductId { get; set; }
    public Optional<int?> RelationTypeId { get; set; }
    public Optional<bool> ShouldScaleWithMainProductQuantity { get; set; }
    public Optional<int?> VariantId { get; set; }
}
