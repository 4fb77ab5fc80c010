/*
 * Describes one invoice line to be created, as a model update applied within an
 * InvoiceModificationContext. FinancialData, InventoryItemData, Order, Price and Quantity are
 * marked required, so an object initializer that omits any of them does not compile. Every other
 * member except ManualDiscountAmount is wrapped in Optional<T>. The contract matches
 * CreateInvoiceItemModelUpdateInCurrency member for member, except that the price is given here as
 * Price rather than PriceInCurrency.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Inventory.Web.ServiceClients;

    #region source file itself
    public class CreateInvoiceItemModelUpdate : IModelUpdateContract<InvoiceModificationContext>
    {
        public Optional<SaleItemCalculatedDiscountModel> CalculatedDiscount
        {
            get;
            set;
        }

        public Optional<SaleContraAccountSettings> ContraAccountSettings
        {
            get;
            set;
        }

        public Optional<int> EmployeeUserId
        {
            get;
            set;
        }

        public required SalesItemFinancialData FinancialData
        {
            get;
            set;
        }

        public Optional<FixedPriceGroup> FixedPriceGroup
        {
            get;
            set;
        }

        public Optional<bool> ForceSaleAsNew
        {
            get;
            set;
        }

        public Optional<string> InitialSaleIdentifier
        {
            get;
            set;
        }

        public Optional<string> InternalNoteSource
        {
            get;
            set;
        }

        public required SalesItemInventoryData InventoryItemData
        {
            get;
            set;
        }

        public Optional<bool> IsExemptVat
        {
            get;
            set;
        }

        public Optional<bool> IsFinancialDataChangedManually
        {
            get;
            set;
        }

        public Optional<bool> IsLocationChangedManually
        {
            get;
            set;
        }

        public Optional<bool> IsPriceChangedManually
        {
            get;
            set;
        }

        public Optional<bool> IsProductInstancePurchase
        {
            get;
            set;
        }

        public Optional<StockLocation> Location
        {
            get;
            set;
        }

        /// <summary>
        /// Neither required nor Optional, so it always carries a value; an initializer that skips
        /// it leaves 0m.
        /// </summary>
        public decimal ManualDiscountAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Required int; this class does no range or uniqueness check on it.
        /// </summary>
        public required int Order
        {
            get;
            set;
        }

        public Optional<int> OriginalInvoiceItemId
        {
            get;
            set;
        }

        /// <summary>
        /// Optional wrapping a nullable decimal, so null can be held as a value of its own, apart
        /// from Optional's own state.
        /// </summary>
        public Optional<decimal?> OverpriceAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Required price given directly, where the InCurrency variant takes PriceInCurrency
        /// instead.
        /// </summary>
        public required decimal Price
        {
            get;
            set;
        }

        public Optional<string> PublicNoteSource
        {
            get;
            set;
        }

        public required decimal Quantity
        {
            get;
            set;
        }

        public Optional<RelatedItemData> RelatedItem
        {
            get;
            set;
        }

        public Optional<SalesOrderItemReference> SalesOrderItemReference
        {
            get;
            set;
        }

        public Optional<decimal> SuggestedNetPrice
        {
            get;
            set;
        }

        /// <summary>
        /// The enum is nullable inside the Optional, so null is a value this member can carry, as
        /// with OverpriceAmount.
        /// </summary>
        public Optional<SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind
        {
            get;
            set;
        }

        public Optional<Guid> Uuid
        {
            get;
            set;
        }
    }
    #endregion
}
