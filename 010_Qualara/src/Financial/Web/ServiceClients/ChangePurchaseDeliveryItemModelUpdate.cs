/*
 * Partial update of one purchase delivery item, picked out by the required ItemId, with every
 * other member wrapped in Optional. Besides name, location, pricing and quantity, it can carry
 * nested product instance draft updates and flags named for updating the product's cost and sales
 * prices.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseDeliveryItemModelUpdate : IModelUpdateContract<PurchaseDelivery>
{
    public Optional<string> DisplayName { get; set; }
    public Optional<IList<IPurchaseProductInstanceDraftsModelUpdate>> InstanceDraftUpdates { get; set; }
    public Optional<PurchaseDeliveryItemInventoryData> InventoryItemData { get; set; }

    public Optional<bool> IsExemptVat { get; set; }

    public required int ItemId { get; set; }
    public Optional<StockLocation> Location { get; set; }

    public Optional<int?> PacketsQuantity { get; set; }

    public Optional<decimal> Price { get; set; }

    public Optional<decimal> PriceInCurrency { get; set; }

    /// <summary>
    /// Quantity allows null inside the Optional, as do SalesPrice and SalesPriceInCurrency below,
    /// whereas Price and PriceInCurrency above are non-nullable decimals.
    /// </summary>
    public Optional<decimal?> Quantity { get; set; }

    public Optional<string> Remark { get; set; }
    public Optional<decimal?> SalesPrice { get; set; }

    public Optional<decimal?> SalesPriceInCurrency { get; set; }

    public Optional<bool> UpdateProductCostPrice { get; set; }

    public Optional<bool> UpdateProductSalesPrice { get; set; }
}
