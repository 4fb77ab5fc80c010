using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IPurchaseOrderApiServiceAsyncClient : IPurchaseOrderApiServiceClient
    {
        /// <summary>
        /// Approves purchase order.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> ApprovePurchaseOrderAsync(
            ApprovePurchaseOrderCommand command);
        
        /// <summary>
        /// Creates purchase order;
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreatePurchaseOrderResult>> CreatePurchaseOrderAsync(
            CreatePurchaseOrderCommand command);

        /// <summary>
        /// Discards purchase order.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> DiscardPurchaseOrderAsync(
            DiscardPurchaseOrderCommand command);
        
        /// <summary>
        /// Retrieves switchable purchase order items matches
        /// </summary>
        [MustUseReturnValue]
        Task<Response<NotInvoicedPurchaseOrderItemsMatchesResult>> GetNotInvoicedPurchaseOrderItemsMatchesAsync(
            GetNotInvoicedPurchaseOrderItemsMatchesRequest request);

        /// <summary>
        /// Retrieves products ordered per purchase summary.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<ProductsOrderedPurchaseSummaryResult>> GetProductsOrderedPurchaseSummaryAsync(
            GetProductsOrderedPurchaseSummaryRequest request);

        /// <summary>
        /// Retrieves purchase order by id.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseOrder>>> GetPurchaseOrderAsync(
            GetPurchaseOrderRequest request);

        /// <summary>
        /// Retrieves purchase order by identifier
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseOrder>>> GetPurchaseOrderByIdentifierAsync(
            GetPurchaseOrderByIdentifierRequest request);

        /// <summary>
        /// Retrieves a purchase order item page.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<PurchaseOrderItemPageResult>> GetPurchaseOrderItemPageAsync(
            GetPurchaseOrderItemPageRequest request);

        /// <summary>
        /// Retrieves a list of purchase order items
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, PurchaseOrderItem>>>> GetPurchaseOrderItemsAsync(
            GetPurchaseOrderItemsRequest request);

        /// <summary>
        /// Retrieves purchase orders by identifiers
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, PurchaseOrder>>>> GetPurchaseOrdersByIdsAsync(
            GetPurchaseOrdersByIdsRequest request);
        
        /// <summary>
        /// Retrieves purchase orders page
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetPurchaseOrdersPageResult>> GetPurchaseOrdersPageAsync(
            GetPurchaseOrdersPageRequest request);

        /// <summary>
        /// Retrieves restock product infos for purchase.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<RestockProductInfosForPurchaseResult>> GetRestockProductInfosForPurchasePageAsync(
            GetRestockProductInfosForPurchasePageRequest request);
        
        /// <summary>
        /// Retrieves supplier purchase orders infos.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<SupplierPurchaseOrdersInfo>>> GetSupplierPurchaseOrdersInfosAsync(
            GetSupplierPurchaseOrdersInfosRequest request);

        /// <summary>
        /// Marks purchase order completed.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> MarkPurchaseOrderCompletedAsync(
            MarkPurchaseOrderCompletedCommand command);

        /// <summary>
        /// Moves purchase order to draft.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> MovePurchaseOrderToDraftAsync(
            MovePurchaseOrderToDraftCommand command);
        
        /// <summary>
        /// Orders purchase order (from eControl for economic exported order)
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> OrderPurchaseOrderAsync(
            OrderPurchaseOrder command);

        /// <summary>
        /// Rejects purchase order.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> RejectPurchaseOrderAsync(
            RejectPurchaseOrderCommand command);

        /// <summary>
        /// Repairs purchase order data inconsistency.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> RepairPurchaseOrderStateAsync(
            RepairPurchaseOrderStateCommand command);

        /// <summary>
        /// Requests approval on purchase order.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> RequestApprovalOnPurchaseOrderAsync(
            RequestApprovalOnPurchaseOrderCommand command);

        /// <summary>
        /// Updates purchase order.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<UpdatePurchaseOrderResult>> UpdatePurchaseOrderAsync(
            UpdatePurchaseOrderCommand command);
    }
}
