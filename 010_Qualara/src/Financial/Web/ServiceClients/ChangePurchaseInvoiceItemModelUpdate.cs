/*
 * Partial update of one purchase invoice item, picked out by the required ItemId, with every other
 * member wrapped in Optional. Beyond price, quantity and discount amount, it can change accounting
 * data (contra account settings, financial data, stock adjustment account), references to the
 * delivery and order items behind the line, nested product instance draft updates, and flags named
 * for copying the cost price, sales price or display name to the product.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseInvoiceItemModelUpdate : IModelUpdateContract<PurchaseInvoice>
{
    public Optional<ContraAccountSettings> ContraAccountSettings { get; set; }
    public Optional<DateTimeOffset?> DeliveryDate { get; set; }
    public Optional<decimal> DiscountAmount { get; set; }
    public Optional<string> DisplayName { get; set; }

    public Optional<PurchaseInvoiceItemFinancialData> FinancialData { get; set; }
    public Optional<string> InitialPurchaseIdentifier { get; set; }
    public Optional<IList<IPurchaseProductInstanceDraftsModelUpdate>> InstanceDraftUpdates { get; set; }

    public Optional<PurchaseDeliveryItemInventoryData> InventoryItemData { get; set; }

    public Optional<bool> IsExemptVat { get; set; }

    public Optional<bool> IsFinancialDataChangedManually { get; set; }

    public required int ItemId { get; set; }

    public Optional<StockLocation> Location { get; set; }

    public Optional<int> Order { get; set; }

    public Optional<int?> PacketsQuantity { get; set; }

    public Optional<decimal> Price { get; set; }

    public Optional<decimal> PriceInCurrency { get; set; }

    public Optional<bool> ProductCannotBeBooked { get; set; }

    public Optional<PurchaseDeliveryItemReference> PurchaseDeliveryItemReference { get; set; }

    public Optional<PurchaseOrderItemReference> PurchaseOrderItemReference { get; set; }
    /// <summary>
    /// Quantity is a non-nullable decimal here, while the delivery item update's Quantity allows
    /// null.
    /// </summary>
    public Optional<decimal> Quantity { get; set; }
    public Optional<string> Remark { get; set; }
    public Optional<decimal?> SalesPrice { get; set; }
    /// <summary>
    /// SalesPriceTypeId, and StockAdjustmentAccountNumber below, wrap int?, so either may be set to
    /// null.
    /// </summary>
    public Optional<int?> SalesPriceTypeId { get; set; }

    public Optional<int?> StockAdjustmentAccountNumber { get; set; }

    public Optional<bool> UpdateProductCostPrice { get; set; }

    public Optional<bool> UpdateProductDisplayName { get; set; }

    public Optional<bool> UpdateProductSalesPrice { get; set; }
}
