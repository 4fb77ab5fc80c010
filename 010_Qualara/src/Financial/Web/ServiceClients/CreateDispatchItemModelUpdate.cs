/*
 * Describes one item to add to a dispatch as a model update on Dispatch, so it fits
 * CreateDispatchCommand.ModelUpdates. It ties the item to a sales order item. Its financial and
 * inventory data, price, quantity and manual discount amount are required. It can also carry a
 * calculated discount, VAT exemption, location, related item, suggested net price and a unique id.
 */
using System;

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;

using Qualara.Inventory.Web.ServiceClients;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateDispatchItemModelUpdate :  IModelUpdateContract<Dispatch>
    {

        public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }

        public required SalesItemFinancialData FinancialData { get; set; }

        public Optional<bool> ForceSaleAsNew { get; set; }

        public required SalesItemInventoryData InventoryItemData { get; set; }

        public Optional<bool> IsExemptVat { get; set; }

        public Optional<bool> IsProductInstancePurchase { get; set; }

        public Optional<StockLocation> Location { get; set; }

        public required decimal ManualDiscountAmount { get; set; }

        /// <summary>
        /// The overprice amount may be given as null.
        /// </summary>
        public Optional<decimal?> OverpriceAmount { get; set; }

        /// <summary>
        /// CreateDispatchItemModelUpdateInCurrency has PriceInCurrency in this place and otherwise
        /// the same members.
        /// </summary>
        public required decimal Price { get; set; }

        public required decimal Quantity { get; set; }

        public Optional<RelatedItemData> RelatedItem { get; set; }

        public required SalesOrderItemStrictReference SalesOrderItemReference { get; set; }

        public Optional<decimal> SuggestedNetPrice { get; set; }

        public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }

        public Optional<Guid> Uuid { get; set; }
    }
}
