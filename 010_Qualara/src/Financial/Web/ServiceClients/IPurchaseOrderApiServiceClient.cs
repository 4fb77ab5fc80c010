/*
 * Declares the synchronous client contract for purchase order work in the financial web layer:
 * creating, updating, approving, rejecting, ordering, completing and discarding orders, plus
 * reading orders, items, summaries and restock data. Each method takes one request or command
 * object and returns a Response wrapper. Commands such as approve, discard, reject and
 * move-to-draft carry Unit as their payload, so nothing comes back beyond the wrapper. Create and
 * update return dedicated result types instead.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseOrderApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> ApprovePurchaseOrder(ApprovePurchaseOrderCommand command);

    [MustUseReturnValue]
    Response<CreatePurchaseOrderResult> CreatePurchaseOrder(CreatePurchaseOrderCommand command);

    [MustUseReturnValue]
    Response<Unit> DiscardPurchaseOrder(DiscardPurchaseOrderCommand command);

    [MustUseReturnValue]
    Response<NotInvoicedPurchaseOrderItemsMatchesResult> GetNotInvoicedPurchaseOrderItemsMatches(GetNotInvoicedPurchaseOrderItemsMatchesRequest request);

    [MustUseReturnValue]
    Response<ProductsOrderedPurchaseSummaryResult> GetProductsOrderedPurchaseSummary(GetProductsOrderedPurchaseSummaryRequest request);

    [MustUseReturnValue]
    Response<GetResult<PurchaseOrder>> GetPurchaseOrder(GetPurchaseOrderRequest request);

    /// <summary>
    /// Returns the same GetResult&lt;PurchaseOrder&gt; shape as GetPurchaseOrder, so one handler
    /// can process either lookup; only the request type differs.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<PurchaseOrder>> GetPurchaseOrderByIdentifier(GetPurchaseOrderByIdentifierRequest request);

    [MustUseReturnValue]
    Response<PurchaseOrderItemPageResult> GetPurchaseOrderItemPage(GetPurchaseOrderItemPageRequest request);

    /// <summary>
    /// Batch reads wrap each entry in a KeyedResult with an int key, so every result carries the
    /// key it belongs to.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, PurchaseOrderItem>>> GetPurchaseOrderItems(GetPurchaseOrderItemsRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, PurchaseOrder>>> GetPurchaseOrdersByIds(GetPurchaseOrdersByIdsRequest request);

    [MustUseReturnValue]
    Response<GetPurchaseOrdersPageResult> GetPurchaseOrdersPage(GetPurchaseOrdersPageRequest request);

    [MustUseReturnValue]
    Response<RestockProductInfosForPurchaseResult> GetRestockProductInfosForPurchasePage(GetRestockProductInfosForPurchasePageRequest request);

    [MustUseReturnValue]
    Response<List<SupplierPurchaseOrdersInfo>> GetSupplierPurchaseOrdersInfos(GetSupplierPurchaseOrdersInfosRequest request);

    [MustUseReturnValue]
    Response<Unit> MarkPurchaseOrderCompleted(MarkPurchaseOrderCompletedCommand command);

    [MustUseReturnValue]
    Response<Unit> MovePurchaseOrderToDraft(MovePurchaseOrderToDraftCommand command);

    /// <summary>
    /// Unlike the other commands, the parameter type here is named OrderPurchaseOrder, without a
    /// Command suffix.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> OrderPurchaseOrder(OrderPurchaseOrder command);

    [MustUseReturnValue]
    Response<Unit> RejectPurchaseOrder(RejectPurchaseOrderCommand command);

    [MustUseReturnValue]
    Response<Unit> RepairPurchaseOrderState(RepairPurchaseOrderStateCommand command);

    [MustUseReturnValue]
    Response<Unit> RequestApprovalOnPurchaseOrder(RequestApprovalOnPurchaseOrderCommand command);

    [MustUseReturnValue]
    Response<UpdatePurchaseOrderResult> UpdatePurchaseOrder(UpdatePurchaseOrderCommand command);
}
