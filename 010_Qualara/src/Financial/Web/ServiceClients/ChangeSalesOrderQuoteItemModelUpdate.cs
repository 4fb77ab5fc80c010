/*
 * Describes a change to one line of a SalesOrderQuote. ItemId selects the line, and every other
 * property is wrapped in Optional, so the compiler does not demand it in an initializer. The
 * payloads cover discounts, contra account settings, financial and inventory data, location,
 * price, quantity, notes and state. Several IsXxxChangedManually flags, such as
 * IsPriceChangedManually and IsLocationChangedManually, are declared alongside the values they
 * name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesOrderQuoteItemModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }

        public Optional<SaleContraAccountSettings> ContraAccountSettings { get; set; }

        public Optional<string> DisplayName { get; set; }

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

        /// <summary>
        /// ItemId is the only required member, so the C# compiler rejects any object initializer
        /// that leaves it out.
        /// </summary>
        public required int ItemId { get; set; }

        public Optional<StockLocation> Location { get; set; }

        public Optional<decimal> ManualDiscountAmount { get; set; }

        public Optional<int> Order { get; set; }

        /// <summary>
        /// The payload is decimal?, so null is a value this property can carry, unlike Price and
        /// PriceInCurrency, whose payload is a plain decimal.
        /// </summary>
        public Optional<decimal?> OverpriceAmount { get; set; }

        public Optional<decimal> Price { get; set; }

        public Optional<decimal> PriceInCurrency { get; set; }

        public Optional<string> PublicNoteSource { get; set; }

        public Optional<decimal> Quantity { get; set; }

        public Optional<RelatedItemData> RelatedItem { get; set; }

        /// <summary>
        /// This property and the two SuggestedNetPrice properties below also carry nullable
        /// payloads, so null can be sent for them.
        /// </summary>
        public Optional<int?> StateId { get; set; }

        public Optional<decimal?> SuggestedNetPrice { get; set; }

        public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
    }
}
