/*
 * Sends each purchase delivery operation to the financial service as an HTTP POST, with a
 * task-returning variant and a blocking variant for every operation. Both variants of an operation
 * give the shared HTTP sender the same request or command object and the same three strings:
 * "financial", "purchaseDelivery" and the camel-case operation name. The sender turns the call
 * into the typed Response. Blocking variants log any exception as a warning and rethrow it
 * unchanged. Task-returning variants hand the sender's task straight back and log nothing. The
 * class keeps no state of its own.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// One object implements both the async and the blocking client interfaces. It is internal, so it
/// can only be reached inside its assembly. The async interface is also the base class's type
/// argument, which is why the Service property below can return this instance.
/// </summary>
internal class PurchaseDeliveryApiServiceClient :
    WebClient<IPurchaseDeliveryApiServiceAsyncClient>,
    IPurchaseDeliveryApiServiceAsyncClient,
    IPurchaseDeliveryApiServiceClient
{
    /// <summary>
    /// Passes the configuration, the typed logger and the HTTP sender to the base constructor and
    /// adds nothing else. Every method below reaches the sender and the logger only through
    /// _httpSender and _log.
    /// </summary>
    public PurchaseDeliveryApiServiceClient(WebClientConfiguration config, ILog<PurchaseDeliveryApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
    /// <summary>
    /// Returns this instance, so a caller that asks for the service gets the same object whose
    /// async methods are defined here, not a separate wrapper.
    /// </summary>
    public override IPurchaseDeliveryApiServiceAsyncClient Service => this;



    /// <summary>
    /// Returns the sender's task without awaiting it, so no async state machine is built here. If
    /// PostAsync throws before returning, the exception reaches the caller at once. If the task
    /// faults, the caller sees it on await. In neither case does this class log anything.
    /// </summary>
    public Task<Response<AddPurchaseDeliveryItemByBarcodeResult>> AddPurchaseDeliveryItemByBarcodeAsync(AddPurchaseDeliveryItemByBarcodeCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<AddPurchaseDeliveryItemByBarcodeResult>>(command, "financial", "purchaseDelivery", "addPurchaseDeliveryItemByBarcode");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// This is the blocking counterpart of the method above and must keep the same response type
    /// argument and the same three strings. If they differ, sync and async callers of the
    /// interfaces would reach different operations or deserialize different shapes.
    /// </summary>
    public Response<AddPurchaseDeliveryItemByBarcodeResult> AddPurchaseDeliveryItemByBarcode(AddPurchaseDeliveryItemByBarcodeCommand command)
    {
        // The try block only records a failure before passing it on; nothing is retried, wrapped
        // or swallowed.
        try
        {
            return _httpSender.Post<Response<AddPurchaseDeliveryItemByBarcodeResult>>(command, "financial", "purchaseDelivery", "addPurchaseDeliveryItemByBarcode");
        }
        catch (System.Exception e)
        {
            // Exception.ToString includes the type, message, stack trace and any inner exceptions.
            // The warning therefore keeps the full failure detail even if a caller later discards
            // the exception.
            _log.Warn(e.ToString());
            // A bare throw rethrows the caught exception with its original stack trace, whereas
            // throw e would reset the trace to this line.
            throw;
        }
    }



    /// <summary>
    /// Posts the command to the addPurchaseOrderToPurchaseDelivery operation. As with every async
    /// method here, the task carries a Response of the command's matching result type, and failures
    /// are left to whoever awaits it.
    /// </summary>
    public Task<Response<AddPurchaseOrderToPurchaseDeliveryResult>> AddPurchaseOrderToPurchaseDeliveryAsync(AddPurchaseOrderToPurchaseDeliveryCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<AddPurchaseOrderToPurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "addPurchaseOrderToPurchaseDelivery");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// Follows the same blocking pattern as the add-by-barcode call: one synchronous POST, with any
    /// exception logged as a warning and rethrown.
    /// </summary>
    public Response<AddPurchaseOrderToPurchaseDeliveryResult> AddPurchaseOrderToPurchaseDelivery(AddPurchaseOrderToPurchaseDeliveryCommand command)
    {
        try
        {
            return _httpSender.Post<Response<AddPurchaseOrderToPurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "addPurchaseOrderToPurchaseDelivery");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Uses the same routing pattern as the calls above: only the operation name string and the
    /// result type argument change between operations.
    /// </summary>
    public Task<Response<CreatePurchaseDeliveryResult>> CreatePurchaseDeliveryAsync(CreatePurchaseDeliveryCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<CreatePurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "createPurchaseDelivery");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking create call; a caller on a thread that must not block should use the async
    /// variant above instead.
    /// </summary>
    public Response<CreatePurchaseDeliveryResult> CreatePurchaseDelivery(CreatePurchaseDeliveryCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreatePurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "createPurchaseDelivery");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Takes a command for a single purchase order. The operation name differs from the plural
    /// variant below only by its final letter, so a typo here would silently reach the other
    /// operation.
    /// </summary>
    public Task<Response<CreatePurchaseDeliveryBasedOnPurchaseOrderResult>> CreatePurchaseDeliveryBasedOnPurchaseOrderAsync(CreatePurchaseDeliveryBasedOnPurchaseOrderCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<CreatePurchaseDeliveryBasedOnPurchaseOrderResult>>(command, "financial", "purchaseDelivery", "createPurchaseDeliveryBasedOnPurchaseOrder");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// Passes the exact singular operation name string; its exceptions are logged and rethrown like
    /// every other blocking call.
    /// </summary>
    public Response<CreatePurchaseDeliveryBasedOnPurchaseOrderResult> CreatePurchaseDeliveryBasedOnPurchaseOrder(CreatePurchaseDeliveryBasedOnPurchaseOrderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreatePurchaseDeliveryBasedOnPurchaseOrderResult>>(command, "financial", "purchaseDelivery", "createPurchaseDeliveryBasedOnPurchaseOrder");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// The plural variant: it posts to createPurchaseDeliveryBasedOnPurchaseOrders and expects its
    /// own result type, separate from the singular one.
    /// </summary>
    public Task<Response<CreatePurchaseDeliveryBasedOnPurchaseOrdersResult>> CreatePurchaseDeliveryBasedOnPurchaseOrdersAsync(CreatePurchaseDeliveryBasedOnPurchaseOrdersCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<CreatePurchaseDeliveryBasedOnPurchaseOrdersResult>>(command, "financial", "purchaseDelivery", "createPurchaseDeliveryBasedOnPurchaseOrders");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking form of the plural create, with the same string and type argument as the async
    /// form above.
    /// </summary>
    public Response<CreatePurchaseDeliveryBasedOnPurchaseOrdersResult> CreatePurchaseDeliveryBasedOnPurchaseOrders(CreatePurchaseDeliveryBasedOnPurchaseOrdersCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreatePurchaseDeliveryBasedOnPurchaseOrdersResult>>(command, "financial", "purchaseDelivery", "createPurchaseDeliveryBasedOnPurchaseOrders");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// The response type argument is Unit, so the typed payload carries no domain result, unlike
    /// the create calls, which return dedicated result types.
    /// </summary>
    public Task<Response<Unit>> DiscardPurchaseDeliveryAsync(DiscardPurchaseDeliveryCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseDelivery", "discardPurchaseDelivery");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking discard uses the same Unit response type as its async form; a thrown exception
    /// is logged, then rethrown to the caller.
    /// </summary>
    public Response<Unit> DiscardPurchaseDelivery(DiscardPurchaseDeliveryCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "purchaseDelivery", "discardPurchaseDelivery");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Takes a request rather than a command. The payload is a list of KeyedResult pairs, each with
    /// an int key and a PurchaseDelivery value, so callers can match returned entries by key
    /// instead of by list position.
    /// </summary>
    public Task<Response<IList<KeyedResult<int, PurchaseDelivery>>>> GetPurchaseDeliveriesByIdsAsync(GetPurchaseDeliveriesByIdsRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<IList<KeyedResult<int, PurchaseDelivery>>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesByIds");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// Returns whatever list the sender produces for getPurchaseDeliveriesByIds; this method does
    /// not check, sort or de-duplicate its entries.
    /// </summary>
    public Response<IList<KeyedResult<int, PurchaseDelivery>>> GetPurchaseDeliveriesByIds(GetPurchaseDeliveriesByIdsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<int, PurchaseDelivery>>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesByIds");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Reads also go through POST, so the request object is passed to the sender as the payload,
    /// just as commands are.
    /// </summary>
    public Task<Response<IList<PurchaseDelivery>>> GetPurchaseDeliveriesByPurchaseOrderAsync(GetPurchaseDeliveriesByPurchaseOrderRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<IList<PurchaseDelivery>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesByPurchaseOrder");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The payload is a plain list of PurchaseDelivery without keys, unlike the by-ids lookup
    /// above.
    /// </summary>
    public Response<IList<PurchaseDelivery>> GetPurchaseDeliveriesByPurchaseOrder(GetPurchaseDeliveriesByPurchaseOrderRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<PurchaseDelivery>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesByPurchaseOrder");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Shares its response type with the by-purchase-order lookup above but posts to a different
    /// operation name, so the two must not be confused when editing.
    /// </summary>
    public Task<Response<IList<PurchaseDelivery>>> GetPurchaseDeliveriesByPurchaseOrderItemIdsAsync(GetPurchaseDeliveriesByPurchaseOrderItemIdsRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<IList<PurchaseDelivery>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesByPurchaseOrderItemIds");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking form of the lookup by purchase order item ids; exceptions are logged as a
    /// warning and rethrown.
    /// </summary>
    public Response<IList<PurchaseDelivery>> GetPurchaseDeliveriesByPurchaseOrderItemIds(GetPurchaseDeliveriesByPurchaseOrderItemIdsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<PurchaseDelivery>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesByPurchaseOrderItemIds");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Any paging fields travel inside the request object; the page result type, not a bare list,
    /// is what the sender deserializes into.
    /// </summary>
    public Task<Response<GetPurchaseDeliveriesPageResult>> GetPurchaseDeliveriesPageAsync(GetPurchaseDeliveriesPageRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<GetPurchaseDeliveriesPageResult>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesPage");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking paged read, using the same string and type argument as its async form.
    /// </summary>
    public Response<GetPurchaseDeliveriesPageResult> GetPurchaseDeliveriesPage(GetPurchaseDeliveriesPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetPurchaseDeliveriesPageResult>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveriesPage");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Wraps the single delivery in GetResult inside Response, so callers unwrap two levels to
    /// reach the PurchaseDelivery.
    /// </summary>
    public Task<Response<GetResult<PurchaseDelivery>>> GetPurchaseDeliveryAsync(GetPurchaseDeliveryRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<GetResult<PurchaseDelivery>>>(request, "financial", "purchaseDelivery", "getPurchaseDelivery");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking single-delivery read; it returns the same doubly wrapped type as the async form
    /// above.
    /// </summary>
    public Response<GetResult<PurchaseDelivery>> GetPurchaseDelivery(GetPurchaseDeliveryRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<PurchaseDelivery>>>(request, "financial", "purchaseDelivery", "getPurchaseDelivery");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// The payload is a list of PurchaseProductInstanceDraft rather than PurchaseDelivery, even
    /// though the call goes through the same purchaseDelivery strings.
    /// </summary>
    public Task<Response<IList<PurchaseProductInstanceDraft>>> GetPurchaseDeliveryItemInstanceDraftsAsync(GetPurchaseDeliveryItemInstanceDraftsRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<IList<PurchaseProductInstanceDraft>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveryItemInstanceDrafts");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking form of the instance draft read, with the same operation name and list type.
    /// </summary>
    public Response<IList<PurchaseProductInstanceDraft>> GetPurchaseDeliveryItemInstanceDrafts(GetPurchaseDeliveryItemInstanceDraftsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<PurchaseProductInstanceDraft>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveryItemInstanceDrafts");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Like the single-delivery read, the state is wrapped in GetResult inside Response.
    /// </summary>
    public Task<Response<GetResult<PurchaseDeliveryPreprocessState>>> GetPurchaseDeliveryPreprocessStateAsync(GetPurchaseDeliveryPreprocessStateRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<GetResult<PurchaseDeliveryPreprocessState>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveryPreprocessState");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking preprocess state read; exceptions are logged as a warning and rethrown
    /// unchanged.
    /// </summary>
    public Response<GetResult<PurchaseDeliveryPreprocessState>> GetPurchaseDeliveryPreprocessState(GetPurchaseDeliveryPreprocessStateRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<PurchaseDeliveryPreprocessState>>>(request, "financial", "purchaseDelivery", "getPurchaseDeliveryPreprocessState");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// The parameter type has the same name as the operation, with no Request or Command suffix.
    /// The payload is a plain bool inside Response.
    /// </summary>
    public Task<Response<bool>> IsDeliveryItemUsedInAnyInvoiceAsync(IsDeliveryItemUsedInAnyInvoice request)
    {
        var responseTask = _httpSender.PostAsync<Response<bool>>(request, "financial", "purchaseDelivery", "isDeliveryItemUsedInAnyInvoice");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// Returns Response of bool from the blocking POST; the bool is whatever the sender
    /// deserializes.
    /// </summary>
    public Response<bool> IsDeliveryItemUsedInAnyInvoice(IsDeliveryItemUsedInAnyInvoice request)
    {
        try
        {
            return _httpSender.Post<Response<bool>>(request, "financial", "purchaseDelivery", "isDeliveryItemUsedInAnyInvoice");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Uses the Unit response type, like discard; the command alone says which delivery is
    /// affected.
    /// </summary>
    public Task<Response<Unit>> MarkPurchaseDeliveryFullyInvoicedAsync(MarkPurchaseDeliveryFullyInvoicedCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseDelivery", "markPurchaseDeliveryFullyInvoiced");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking form of the fully-invoiced mark; exceptions are logged as a warning and
    /// rethrown unchanged.
    /// </summary>
    public Response<Unit> MarkPurchaseDeliveryFullyInvoiced(MarkPurchaseDeliveryFullyInvoicedCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "purchaseDelivery", "markPurchaseDeliveryFullyInvoiced");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Another Unit-returning command; it posts to movePurchaseDeliveryToDraft with the same
    /// three-string pattern.
    /// </summary>
    public Task<Response<Unit>> MovePurchaseDeliveryToDraftAsync(MovePurchaseDeliveryToDraftCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseDelivery", "movePurchaseDeliveryToDraft");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking move-to-draft call, with the same Unit response type as its async form.
    /// </summary>
    public Response<Unit> MovePurchaseDeliveryToDraft(MovePurchaseDeliveryToDraftCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "purchaseDelivery", "movePurchaseDeliveryToDraft");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Unlike the Unit-returning state changes, processing yields a dedicated
    /// ProcessPurchaseDeliveryResult type.
    /// </summary>
    public Task<Response<ProcessPurchaseDeliveryResult>> ProcessPurchaseDeliveryAsync(ProcessPurchaseDeliveryCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<ProcessPurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "processPurchaseDelivery");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking process call; its result type and operation string must stay in step with the
    /// async form above.
    /// </summary>
    public Response<ProcessPurchaseDeliveryResult> ProcessPurchaseDelivery(ProcessPurchaseDeliveryCommand command)
    {
        try
        {
            return _httpSender.Post<Response<ProcessPurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "processPurchaseDelivery");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Registering in stock returns its own result type, while the removal below returns Unit.
    /// </summary>
    public Task<Response<RegisterPurchaseDeliveryInStockResult>> RegisterPurchaseDeliveryInStockAsync(RegisterPurchaseDeliveryInStockCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<RegisterPurchaseDeliveryInStockResult>>(command, "financial", "purchaseDelivery", "registerPurchaseDeliveryInStock");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking register-in-stock call; exceptions are logged as a warning and rethrown.
    /// </summary>
    public Response<RegisterPurchaseDeliveryInStockResult> RegisterPurchaseDeliveryInStock(RegisterPurchaseDeliveryInStockCommand command)
    {
        try
        {
            return _httpSender.Post<Response<RegisterPurchaseDeliveryInStockResult>>(command, "financial", "purchaseDelivery", "registerPurchaseDeliveryInStock");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// The stock removal returns Unit, so any outcome detail beyond the Response itself is not
    /// typed here.
    /// </summary>
    public Task<Response<Unit>> RemovePurchaseDeliveryFromStockAsync(RemovePurchaseDeliveryFromStockCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseDelivery", "removePurchaseDeliveryFromStock");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking stock removal, using the same string and Unit type argument as its async form.
    /// </summary>
    public Response<Unit> RemovePurchaseDeliveryFromStock(RemovePurchaseDeliveryFromStockCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "purchaseDelivery", "removePurchaseDeliveryFromStock");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// Another Unit-returning command, posted to repairPurchaseDeliveryState.
    /// </summary>
    public Task<Response<Unit>> RepairPurchaseDeliveryStateAsync(RepairPurchaseDeliveryStateCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseDelivery", "repairPurchaseDeliveryState");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking repair call, with the same logging and rethrow as every other blocking method
    /// here.
    /// </summary>
    public Response<Unit> RepairPurchaseDeliveryState(RepairPurchaseDeliveryStateCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "purchaseDelivery", "repairPurchaseDeliveryState");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }



    /// <summary>
    /// The update returns its own UpdatePurchaseDeliveryResult rather than Unit.
    /// </summary>
    public Task<Response<UpdatePurchaseDeliveryResult>> UpdatePurchaseDeliveryAsync(UpdatePurchaseDeliveryCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<UpdatePurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "updatePurchaseDelivery");
        responseTask.ConfigureAwait(false);
        return responseTask;
    }

    /// <summary>
    /// The blocking update and the last operation pair; any new operation added to the interfaces
    /// needs both variants written in this same pattern.
    /// </summary>
    public Response<UpdatePurchaseDeliveryResult> UpdatePurchaseDelivery(UpdatePurchaseDeliveryCommand command)
    {
        try
        {
            return _httpSender.Post<Response<UpdatePurchaseDeliveryResult>>(command, "financial", "purchaseDelivery", "updatePurchaseDelivery");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
