/*
 * Describes one delivery item as a model update for a PurchaseDelivery, so it fits a delivery
 * command's ModelUpdates list. Only InventoryItemData and Price are required; every other member
 * is Optional. It matches CreatePurchaseDeliveryItemModelUpdateInCurrency except that the price
 * member here is Price.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseDeliveryItemModelUpdate : IModelUpdateContract<PurchaseDelivery>
    {
        /// <summary>
        /// Accepts any IList of draft updates, each typed by the
        /// IPurchaseProductInstanceDraftsModelUpdate interface.
        /// </summary>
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

        public Optional<bool> IsExemptVat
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

        public Optional<int> PacketsQuantity
        {
            get;
            set;
        }

        public required decimal Price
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
        /// Optional here, while the purchase invoice item updates make Quantity required.
        /// </summary>
        public Optional<decimal> Quantity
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
        /// Nullable decimal inside Optional, so null can be held as a value of its own.
        /// </summary>
        public Optional<decimal?> SalesPrice
        {
            get;
            set;
        }

        public Optional<bool> UpdateProductCostPrice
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
