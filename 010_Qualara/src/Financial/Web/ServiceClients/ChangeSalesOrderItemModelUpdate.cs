/*
 * Partial update of one sales order item, picked out by the required ItemId, with every other
 * member wrapped in Optional. It covers quantities, prices, discounts and overprice, accounting
 * and inventory data, public and internal notes, state, related-item data, and flags marking the
 * price, location or financial data as changed by hand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeSalesOrderItemModelUpdate : IModelUpdateContract<SalesOrder>
{
    public Optional<decimal> AwaitsDeliveryQuantity { get; set; }

    public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }

    public Optional<SaleContraAccountSettings> ContraAccountSettings { get; set; }

    public Optional<string> DisplayName { get; set; }

    public Optional<string> ExternalIdentifier { get; set; }

    public Optional<SalesItemFinancialData> FinancialData { get; set; }

    public Optional<FixedPriceGroup> FixedPriceGroup { get; set; }

    public Optional<bool> ForceSaleAsNew { get; set; }

    public Optional<string> InitialSaleIdentifier { get; set; }

    public Optional<string> InternalNoteSource { get; set; }

    public Optional<SalesItemInventoryData> InventoryItemData { get; set; }

    public Optional<bool> IsExemptVat { get; set; }

    public Optional<bool> IsFinancialDataChangedManually { get; set; }

    public Optional<bool> IsLocationChangedManually { get; set; }

    public Optional<bool> IsPriceChangedManually { get; set; }

    public Optional<bool> IsProductInstancePurchase { get; set; }
    public required int ItemId { get; set; }

    public Optional<StockLocation> Location { get; set; }

    public Optional<decimal> ManualDiscountAmount { get; set; }

    public Optional<int> Order { get; set; }

    /// <summary>
    /// OverpriceAmount may be set to null, whereas ManualDiscountAmount, Price and PriceInCurrency
    /// are non-nullable decimals.
    /// </summary>
    public Optional<decimal?> OverpriceAmount { get; set; }

    public Optional<decimal> Price { get; set; }

    public Optional<decimal> PriceInCurrency { get; set; }

    public Optional<string> PublicNoteSource { get; set; }

    public Optional<decimal> Quantity { get; set; }

    public Optional<RelatedItemData> RelatedItem { get; set; }

    public Optional<int?> StateId { get; set; }

    /// <summary>
    /// SuggestedNetPrice and SuggestedNetPriceBehaviorKind below both allow null inside the
    /// Optional, so each may be set to null on its own.
    /// </summary>
    public Optional<decimal?> SuggestedNetPrice { get; set; }

    public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
}
