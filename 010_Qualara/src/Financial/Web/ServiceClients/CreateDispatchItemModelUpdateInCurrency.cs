/*
 * Same shape as CreateDispatchItemModelUpdate and also a model update on Dispatch, except the
 * required price is PriceInCurrency instead of Price. The sales order item reference, financial
 * and inventory data, manual discount amount, quantity and that price must be set; every other
 * member is optional.
 */
using System;

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;

using Qualara.Inventory.Web.ServiceClients;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateDispatchItemModelUpdateInCurrency :  IModelUpdateContract<Dispatch>
    {

        public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }

        public required SalesItemFinancialData FinancialData { get; set; }

        public Optional<bool> ForceSaleAsNew { get; set; }

        public required SalesItemInventoryData InventoryItemData { get; set; }

        public Optional<bool> IsExemptVat { get; set; }

        public Optional<bool> IsProductInstancePurchase { get; set; }

        public Optional<StockLocation> Location { get; set; }

        public required decimal ManualDiscountAmount { get; set; }

        public Optional<decimal?> OverpriceAmount { get; set; }

        /// <summary>
        /// Takes the place of Price in the non-currency variant, and is the only member that
        /// differs from it.
        /// </summary>
        public required decimal PriceInCurrency { get; set; }

        public required decimal Quantity { get; set; }

        public Optional<RelatedItemData> RelatedItem { get; set; }

        public required SalesOrderItemStrictReference SalesOrderItemReference { get; set; }

        public Optional<decimal> SuggestedNetPrice { get; set; }

        /// <summary>
        /// The behavior kind may be given as null.
        /// </summary>
        public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }

        public Optional<Guid> Uuid { get; set; }
    }
}
