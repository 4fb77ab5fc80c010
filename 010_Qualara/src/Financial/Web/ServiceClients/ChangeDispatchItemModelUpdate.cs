/*
 * Update contract for one item of a Dispatch. ItemId is required and selects the item. Name,
 * quantity, location, discounts, overprice, related item and suggested net price are each wrapped
 * in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeDispatchItemModelUpdate : IModelUpdateContract<Dispatch>
{
    public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<bool> ForceSaleAsNew { get; set; }
    public required int ItemId { get; set; }
    public Optional<StockLocation> Location { get; set; }
    public Optional<decimal> ManualDiscountAmount { get; set; }
    /// <summary>
    /// Overprice, suggested net price and its behavior kind use nullable inner types, so they can
    /// carry null; ManualDiscountAmount and Quantity cannot.
    /// </summary>
    public Optional<decimal?> OverpriceAmount { get; set; }
    public Optional<decimal> Quantity { get; set; }
    public Optional<RelatedItemData> RelatedItem { get; set; }
    public Optional<decimal?> SuggestedNetPrice { get; set; }
    public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
}
