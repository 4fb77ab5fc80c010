/*
 * Describes one invoice line to be created, as a model update applied within an
 * InvoiceModificationContext, with the price stated in currency. FinancialData, InventoryItemData,
 * Order, PriceInCurrency and Quantity are marked required, so an object initializer that omits any
 * of them does not compile. Every other member except ManualDiscountAmount is wrapped in
 * Optional<T>. Apart from PriceInCurrency taking the place of Price, it has the same members as
 * CreateInvoiceItemModelUpdate.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Inventory.Web.ServiceClients;

    #region source file itself
    public class CreateInvoiceItemModelUpdateInCurrency : IModelUpdateContract<InvoiceModificationContext>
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
        /// Plain decimal, neither required nor Optional, so it always has a value; left out of an
        /// initializer it is 0m.
        /// </summary>
        public decimal ManualDiscountAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Required int; this class does no check on its range or on clashes with other lines.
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
        /// Optional of decimal?, so null can be carried as a value, apart from Optional's own
        /// state.
        /// </summary>
        public Optional<decimal?> OverpriceAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Required; this is the only member that differs from CreateInvoiceItemModelUpdate, which
        /// uses Price here.
        /// </summary>
        public required decimal PriceInCurrency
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
        /// Nullable enum inside Optional, so it can carry null as a value, like OverpriceAmount.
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
