/*
 * Declares the task-based form of the purchase delivery service client. It extends the synchronous
 * interface, so an implementation must supply both the blocking methods and these awaitable ones.
 * Each of the 21 methods here mirrors a synchronous member with the same base name. It takes the
 * same command or request type and wraps the same Response<T> in a Task.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseDeliveryApiServiceAsyncClient : IPurchaseDeliveryApiServiceClient
{
    /// <summary>
    /// Write operations such as this one take a command object, while the read operations further
    /// down take a request object, and the parameter name follows the same split throughout.
    /// </summary>
    [MustUseReturnValue]
    public Task<Response<AddPurchaseDeliveryItemByBarcodeResult>> AddPurchaseDeliveryItemByBarcodeAsync(AddPurchaseDeliveryItemByBarcodeCommand command);
    

    [MustUseReturnValue]
    public Task<Response<AddPurchaseOrderToPurchaseDeliveryResult>> AddPurchaseOrderToPurchaseDeliveryAsync(AddPurchaseOrderToPurchaseDeliveryCommand command);
    

    [MustUseReturnValue]
    public Task<Response<CreatePurchaseDeliveryResult>> CreatePurchaseDeliveryAsync(CreatePurchaseDeliveryCommand command);
    

    [MustUseReturnValue]
    public Task<Response<CreatePurchaseDeliveryBasedOnPurchaseOrderResult>> CreatePurchaseDeliveryBasedOnPurchaseOrderAsync(CreatePurchaseDeliveryBasedOnPurchaseOrderCommand command);
    

    [MustUseReturnValue]
    public Task<Response<CreatePurchaseDeliveryBasedOnPurchaseOrdersResult>> CreatePurchaseDeliveryBasedOnPurchaseOrdersAsync(CreatePurchaseDeliveryBasedOnPurchaseOrdersCommand command);
    

    /// <summary>
    /// Discard, mark-invoiced, move-to-draft, stock removal and repair all return
    /// Response&lt;Unit&gt;, so they carry no result type of their own beyond the Response wrapper.
    /// </summary>
    [MustUseReturnValue]
    public Task<Response<Unit>> DiscardPurchaseDeliveryAsync(DiscardPurchaseDeliveryCommand command);
    

    /// <summary>
    /// Each returned delivery is paired with an int key, so callers can match results by key rather
    /// than by position in the list.
    /// </summary>
    [MustUseReturnValue]
    public Task<Response<IList<KeyedResult<int, PurchaseDelivery>>>> GetPurchaseDeliveriesByIdsAsync(GetPurchaseDeliveriesByIdsRequest request);
    

    [MustUseReturnValue]
    public Task<Response<IList<PurchaseDelivery>>> GetPurchaseDeliveriesByPurchaseOrderAsync(GetPurchaseDeliveriesByPurchaseOrderRequest request);
    

    [MustUseReturnValue]
    public Task<Response<IList<PurchaseDelivery>>> GetPurchaseDeliveriesByPurchaseOrderItemIdsAsync(GetPurchaseDeliveriesByPurchaseOrderItemIdsRequest request);
    

    [MustUseReturnValue]
    public Task<Response<GetPurchaseDeliveriesPageResult>> GetPurchaseDeliveriesPageAsync(GetPurchaseDeliveriesPageRequest request);
    

    /// <summary>
    /// A single lookup returns GetResult&lt;PurchaseDelivery&gt; rather than a bare entity, unlike
    /// the list lookups above.
    /// </summary>
    [MustUseReturnValue]
    public Task<Response<GetResult<PurchaseDelivery>>> GetPurchaseDeliveryAsync(GetPurchaseDeliveryRequest request);
    

    [MustUseReturnValue]
    public Task<Response<IList<PurchaseProductInstanceDraft>>> GetPurchaseDeliveryItemInstanceDraftsAsync(GetPurchaseDeliveryItemInstanceDraftsRequest request);
    

    [MustUseReturnValue]
    public Task<Response<GetResult<PurchaseDeliveryPreprocessState>>> GetPurchaseDeliveryPreprocessStateAsync(GetPurchaseDeliveryPreprocessStateRequest request);
    

    /// <summary>
    /// The parameter type has no Request suffix but fills the same role as the request objects of
    /// the other reads, and the answer is a plain bool inside Response.
    /// </summary>
    [MustUseReturnValue]
    public Task<Response<bool>> IsDeliveryItemUsedInAnyInvoiceAsync(IsDeliveryItemUsedInAnyInvoice request);
    

    [MustUseReturnValue]
    public Task<Response<Unit>> MarkPurchaseDeliveryFullyInvoicedAsync(MarkPurchaseDeliveryFullyInvoicedCommand command);
    

    [MustUseReturnValue]
    public Task<Response<Unit>> MovePurchaseDeliveryToDraftAsync(MovePurchaseDeliveryToDraftCommand command);
    

    [MustUseReturnValue]
    public Task<Response<ProcessPurchaseDeliveryResult>> ProcessPurchaseDeliveryAsync(ProcessPurchaseDeliveryCommand command);
    

    [MustUseReturnValue]
    public Task<Response<RegisterPurchaseDeliveryInStockResult>> RegisterPurchaseDeliveryInStockAsync(RegisterPurchaseDeliveryInStockCommand command);
    

    [MustUseReturnValue]
    public Task<Response<Unit>> RemovePurchaseDeliveryFromStockAsync(RemovePurchaseDeliveryFromStockCommand command);

    [MustUseReturnValue]
    public Task<Response<Unit>> RepairPurchaseDeliveryStateAsync(RepairPurchaseDeliveryStateCommand command);
    

    [MustUseReturnValue]
    public Task<Response<UpdatePurchaseDeliveryResult>> UpdatePurchaseDeliveryAsync(UpdatePurchaseDeliveryCommand command);
    
}
