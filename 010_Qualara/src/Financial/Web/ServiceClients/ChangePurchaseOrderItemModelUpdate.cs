/*
 * Partial update of one purchase order item, picked out by the required ItemId: name, expected
 * delivery date, inventory data, location, packets, prices, quantity, remark, VAT exemption and a
 * flag named for updating the product's sales price.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseOrderItemModelUpdate : IModelUpdateContract<PurchaseOrder>
{
    public Optional<string> DisplayName { get; set; }

    public Optional<DateTimeOffset?> ExpectedDeliveryDate { get; set; }

    /// <summary>
    /// Uses PurchaseItemInventoryData, not the PurchaseDeliveryItemInventoryData that the delivery
    /// and invoice item updates carry.
    /// </summary>
    public Optional<PurchaseItemInventoryData> InventoryItemData { get; set; }

    public Optional<bool> IsExemptVat { get; set; }
    public required int ItemId { get; set; }

    public Optional<StockLocation> Location { get; set; }

    public Optional<int?> PacketsQuantity { get; set; }

    public Optional<decimal> Price { get; set; }

    public Optional<decimal> PriceInCurrency { get; set; }

    public Optional<decimal> Quantity { get; set; }
    public Optional<string> Remark { get; set; }
    public Optional<decimal?> SalesPrice { get; set; }


    public Optional<bool> UpdateProductSalesPrice { get; set; }
}
