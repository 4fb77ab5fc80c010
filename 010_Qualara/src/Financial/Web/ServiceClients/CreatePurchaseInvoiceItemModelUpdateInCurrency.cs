/*
 * Describes one purchase invoice line with its price in currency, as a model update for a
 * PurchaseInvoice that fits the purchase invoice command's ModelUpdates list. DiscountAmount,
 * FinancialData, InventoryItemData, IsExemptVat, PriceInCurrency and Quantity are required; the
 * rest are Optional. It reuses PurchaseDeliveryItemInventoryData from the delivery item updates.
 * Through Optional references it can point to a purchase order item or a purchase delivery item.
 * Apart from PriceInCurrency, it matches CreatePurchaseInvoiceItemModelUpdate.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseInvoiceItemModelUpdateInCurrency : IModelUpdateContract<PurchaseInvoice>
    {
        public Optional<bool> BypassAutomaticPriceChange
        {
            get;
            set;
        }

        public Optional<ContraAccountSettings> ContraAccountSettings
        {
            get;
            set;
        }

        public Optional<DateTimeOffset> DeliveryDate
        {
            get;
            set;
        }

        /// <summary>
        /// Required decimal, so it must be given even when the discount is 0.
        /// </summary>
        public required decimal DiscountAmount
        {
            get;
            set;
        }

        public required PurchaseInvoiceItemFinancialData FinancialData
        {
            get;
            set;
        }

        public Optional<string> InitialPurchaseIdentifier
        {
            get;
            set;
        }

        public Optional<IList<IPurchaseProductInstanceDraftsModelUpdate>> InstanceDraftUpdates
        {
            get;
            set;
        }

        public required PurchaseDeliveryItemInventoryData InventoryItemData
        {
            get;
            set;
        }

        /// <summary>
        /// Required bool, unlike the Optional IsExemptVat on the sales and delivery item updates,
        /// so an initializer must give true or false.
        /// </summary>
        public required bool IsExemptVat
        {
            get;
            set;
        }

        public Optional<bool> IsFinancialDataChangedManually
        {
            get;
            set;
        }

        public Optional<StockLocation> Location
        {
            get;
            set;
        }

        public Optional<int> Order
        {
            get;
            set;
        }

        public Optional<int> OriginalInvoiceItemId
        {
            get;
            set;
        }

        public Optional<int> PacketsQuantity
        {
            get;
            set;
        }

        /// <summary>
        /// Required; it is the one member that differs from the non-currency invoice item update,
        /// which has Price here.
        /// </summary>
        public required decimal PriceInCurrency
        {
            get;
            set;
        }

        public Optional<bool> ProductCannotBeBooked
        {
            get;
            set;
        }

        public Optional<PurchaseDeliveryItemReference> PurchaseDeliveryItemReference
        {
            get;
            set;
        }

        public Optional<PurchaseOrderItemReference> PurchaseOrderItemReference
        {
            get;
            set;
        }

        /// <summary>
        /// Required here, while the delivery item updates take Quantity as Optional.
        /// </summary>
        public required decimal Quantity
        {
            get;
            set;
        }

        public Optional<string> Remark
        {
            get;
            set;
        }

        public Optional<SaleEntityItemReference> SaleItemReference
        {
            get;
            set;
        }

        /// <summary>
        /// Optional of a plain decimal, where the delivery item uses Optional&lt;decimal?&gt;, so
        /// null cannot be held here.
        /// </summary>
        public Optional<decimal> SalesPrice
        {
            get;
            set;
        }

        public Optional<int> SalesPriceTypeId
        {
            get;
            set;
        }

        public Optional<int> StockAdjustmentAccountNumber
        {
            get;
            set;
        }

        public Optional<bool> UpdateProductCostPrice
        {
            get;
            set;
        }

        public Optional<bool> UpdateProductDisplayName
        {
            get;
            set;
        }

        public Optional<bool> UpdateProductSalesPrice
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
