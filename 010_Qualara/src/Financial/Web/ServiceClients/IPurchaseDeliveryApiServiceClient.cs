/*
 * Declares the blocking contract of the purchase delivery service client, which the async client
 * interface extends. Its 21 methods cover creating deliveries, including from one or several
 * purchase orders, and adding items. They also cover reading by id, order, order item ids or page,
 * moving to draft, processing, stock and invoicing changes, and state repair. Every method returns
 * Response<T> directly and is annotated with MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseDeliveryApiServiceClient
{

    /// <summary>
    /// Adding or renaming a method here also calls for the matching Async member in the derived
    /// interface, since every member here currently has one with the same parameter type.
    /// </summary>
    [MustUseReturnValue]
    public Response<AddPurchaseDeliveryItemByBarcodeResult> AddPurchaseDeliveryItemByBarcode(AddPurchaseDeliveryItemByBarcodeCommand command);
    

    [MustUseReturnValue]
    public Response<AddPurchaseOrderToPurchaseDeliveryResult> AddPurchaseOrderToPurchaseDelivery(AddPurchaseOrderToPurchaseDeliveryCommand command);
    

    [MustUseReturnValue]
    public Response<CreatePurchaseDeliveryResult> CreatePurchaseDelivery(CreatePurchaseDeliveryCommand command);
    

    /// <summary>
    /// The singular and plural order-based creators take distinct command and result types, so
    /// creating from one order and creating from several are separate calls, not interchangeable
    /// ones.
    /// </summary>
    [MustUseReturnValue]
    public Response<CreatePurchaseDeliveryBasedOnPurchaseOrderResult> CreatePurchaseDeliveryBasedOnPurchaseOrder(CreatePurchaseDeliveryBasedOnPurchaseOrderCommand command);
    

    [MustUseReturnValue]
    public Response<CreatePurchaseDeliveryBasedOnPurchaseOrdersResult> CreatePurchaseDeliveryBasedOnPurchaseOrders(CreatePurchaseDeliveryBasedOnPurchaseOrdersCommand command);
    

    [MustUseReturnValue]
    public Response<Unit> DiscardPurchaseDelivery(DiscardPurchaseDeliveryCommand command);
    

    [MustUseReturnValue]
    public Response<IList<KeyedResult<int, PurchaseDelivery>>> GetPurchaseDeliveriesByIds(GetPurchaseDeliveriesByIdsRequest request);
    

    [MustUseReturnValue]
    public Response<IList<PurchaseDelivery>> GetPurchaseDeliveriesByPurchaseOrder(GetPurchaseDeliveriesByPurchaseOrderRequest request);
    

    /// <summary>
    /// Both purchase-order reads return a plain IList of deliveries with no key, unlike
    /// GetPurchaseDeliveriesByIds.
    /// </summary>
    [MustUseReturnValue]
    public Response<IList<PurchaseDelivery>> GetPurchaseDeliveriesByPurchaseOrderItemIds(GetPurchaseDeliveriesByPurchaseOrderItemIdsRequest request);
    

    [MustUseReturnValue]
    public Response<GetPurchaseDeliveriesPageResult> GetPurchaseDeliveriesPage(GetPurchaseDeliveriesPageRequest request);
    

    [MustUseReturnValue]
    public Response<GetResult<PurchaseDelivery>> GetPurchaseDelivery(GetPurchaseDeliveryRequest request);
    

    [MustUseReturnValue]
    public Response<IList<PurchaseProductInstanceDraft>> GetPurchaseDeliveryItemInstanceDrafts(GetPurchaseDeliveryItemInstanceDraftsRequest request);
    

    [MustUseReturnValue]
    public Response<GetResult<PurchaseDeliveryPreprocessState>> GetPurchaseDeliveryPreprocessState(GetPurchaseDeliveryPreprocessStateRequest request);
    

    [MustUseReturnValue]
    public Response<bool> IsDeliveryItemUsedInAnyInvoice(IsDeliveryItemUsedInAnyInvoice request);
    

    [MustUseReturnValue]
    public Response<Unit> MarkPurchaseDeliveryFullyInvoiced(MarkPurchaseDeliveryFullyInvoicedCommand command);
    

    [MustUseReturnValue]
    public Response<Unit> MovePurchaseDeliveryToDraft(MovePurchaseDeliveryToDraftCommand command);
    

    [MustUseReturnValue]
    public Response<ProcessPurchaseDeliveryResult> ProcessPurchaseDelivery(ProcessPurchaseDeliveryCommand command);
    

    /// <summary>
    /// Registering in stock yields its own result type, while RemovePurchaseDeliveryFromStock below
    /// returns only Unit.
    /// </summary>
    [MustUseReturnValue]
    public Response<RegisterPurchaseDeliveryInStockResult> RegisterPurchaseDeliveryInStock(RegisterPurchaseDeliveryInStockCommand command);
    

    [MustUseReturnValue]
    public Response<Unit> RemovePurchaseDeliveryFromStock(RemovePurchaseDeliveryFromStockCommand command);

    [MustUseReturnValue]
    public Response<Unit> RepairPurchaseDeliveryState(RepairPurchaseDeliveryStateCommand command);
    

    [MustUseReturnValue]
    public Response<UpdatePurchaseDeliveryResult> UpdatePurchaseDelivery(UpdatePurchaseDeliveryCommand command);
    
}
