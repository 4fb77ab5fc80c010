/*
 * Declares the task-based purchase invoice service client, extending the synchronous interface so
 * an implementation supplies both forms. Each of its 39 methods matches a synchronous member with
 * the same base name and parameter type, and returns that member's Response<T> inside a Task. The
 * members span stock changes, booking and rebooking, creation, copying and credit notes, and
 * lookups by id, identifier, delivery, order or supplier reference. They also cover accounting
 * repair and retry, email linking and ban state updates.
 */
using System;
using System.Collections.Generic;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseInvoiceApiServiceAsyncClient : IPurchaseInvoiceApiServiceClient
{
    /// <summary>
    /// Stock can be added for a single invoice item or for a whole invoice, and both return only
    /// Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> AddPurchaseInvoiceItemToStockAsync(AddPurchaseInvoiceItemToStockCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> AddPurchaseInvoiceToStockAsync(AddPurchaseInvoiceToStockCommand command);

    /// <summary>
    /// Booking one invoice and booking many use separate command and result types, so a batch call
    /// has its own result shape rather than a list of single results.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<PurchaseInvoiceBookResult>> BookPurchaseInvoiceAsync(BookPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Task<Response<PurchaseInvoicesBookResult>> BookPurchaseInvoicesAsync(BookPurchaseInvoicesCommand command);

    [MustUseReturnValue]
    Task<Response<RelatedOutgoingPaymentsCheckResult>> CheckPurchaseInvoiceHasRelatedOutgoingPaymentsAsync(CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest request);

    [MustUseReturnValue]
    Task<Response<CopyPurchaseInvoiceResult>> CopyPurchaseInvoiceAsync(CopyPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Task<Response<CreatePurchaseInvoiceResult>> CreatePurchaseInvoiceAsync(CreatePurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Task<Response<CreatePurchaseInvoiceCreditNoteResult>> CreatePurchaseInvoiceCreditNoteAsync(CreatePurchaseInvoiceCreditNoteCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DiscardPurchaseInvoiceAsync(DiscardPurchaseInvoiceCommand command);

    /// <summary>
    /// The default payment date comes back as a DateTimeOffset, which keeps its offset, inside the
    /// same Response wrapper as every other result.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DateTimeOffset>> GetDefaultPurchaseInvoicePaymentDateAsync(GetDefaultPurchaseInvoicePaymentDateRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<PurchaseInvoice>>> GetPurchaseInvoiceAsync(GetPurchaseInvoiceRequest request);

    [MustUseReturnValue]
    Task<Response<GetAuditLogPageResult>> GetPurchaseInvoiceAuditLogsAsync(GetPurchaseInvoiceAuditLogsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<PurchaseInvoice>>> GetPurchaseInvoiceByIdentifierAsync(GetPurchaseInvoiceByIdentifierRequest request);

    /// <summary>
    /// Each entry pairs an int key with a string value, whereas
    /// GetPurchaseInvoicesByIdentifiersAsync below keys its results by string instead.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, string>>>> GetPurchaseInvoiceIdentifiersAsync(GetPurchaseInvoiceIdentifiersRequest request);

    /// <summary>
    /// Unlike the other list results here, the ids ready for payment come back as a concrete
    /// List&lt;int&gt; rather than an IList.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<int>>> GetPurchaseInvoiceIdsReadyForPaymentAsync(GetPurchaseInvoiceIdsReadyForPaymentRequest request);

    [MustUseReturnValue]
    Task<Response<IList<PurchaseProductInstanceDraft>>> GetPurchaseInvoiceItemInstanceDraftsAsync(GetPurchaseInvoiceItemInstanceDraftsRequest request);

    [MustUseReturnValue]
    Task<Response<PurchaseInvoiceItemPageResult>> GetPurchaseInvoiceItemPageAsync(GetPurchaseInvoiceItemPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<PurchaseInvoicePreprocessState>>> GetPurchaseInvoicePreprocessStateAsync(GetPurchaseInvoicePreprocessStateRequest request);

    /// <summary>
    /// The two bulk reads key their results by string identifier and by int id respectively, so
    /// each returned invoice arrives paired with a key of the matching type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<string, PurchaseInvoice>>>> GetPurchaseInvoicesByIdentifiersAsync(GetPurchaseInvoicesByIdentifiersRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, PurchaseInvoice>>>> GetPurchaseInvoicesByIdsAsync(GetPurchaseInvoicesByIdsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<PurchaseInvoice>>> GetPurchaseInvoicesByPurchaseDeliveryAsync(GetPurchaseInvoicesByPurchaseDeliveryRequest request);

    [MustUseReturnValue]
    Task<Response<IList<PurchaseInvoice>>> GetPurchaseInvoicesByPurchaseOrderAsync(GetPurchaseInvoicesByPurchaseOrderRequest request);

    [MustUseReturnValue]
    Task<Response<IList<PurchaseInvoice>>> GetPurchaseInvoicesBySupplierReferenceAsync(GetPurchaseInvoicesBySupplierReferenceRequest request);

    [MustUseReturnValue]
    Task<Response<GetPurchaseInvoicesPageResult>> GetPurchaseInvoicesPageAsync(GetPurchaseInvoicesPageRequest request);

    /// <summary>
    /// Stock adjustment is read in two views, a difference and a requisitions summary, each through
    /// its own request type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<PurchaseInvoiceStockAdjustmentDifference>> GetPurchaseInvoiceStockAdjustmentDifferenceAsync(GetPurchaseInvoiceStockAdjustmentDifferenceRequest request);

    [MustUseReturnValue]
    Task<Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary>> GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryAsync(GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryRequest request);

    /// <summary>
    /// Bulk rebooking is split into a command, RebookPurchaseInvoicesAsync, and two separate reads,
    /// one for its summary and one for its failures.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetListResult<BulkRebookFailure>>> GetRebookPurchaseInvoicesFailuresAsync(GetRebookPurchaseInvoicesFailuresRequest request);

    [MustUseReturnValue]
    Task<Response<BulkRebookSummary>> GetRebookPurchaseInvoicesSummaryAsync(GetRebookPurchaseInvoicesSummaryRequest request);

    /// <summary>
    /// The result type is named for a generic entity rather than for purchase invoices.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<LinkIncomingEmailToEntityResult>> LinkIncomingEmailToPurchaseInvoiceAsync(LinkIncomingEmailToPurchaseInvoiceCommand command);

    /// <summary>
    /// Looking up invoices as a payment source returns a plain IList with no key.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<PurchaseInvoice>>> LookupPurchaseInvoiceAsPaymentSourceAsync(LookupPurchaseInvoiceAsPaymentSourceRequest request);

    [MustUseReturnValue]
    Task<Response<MovePurchaseInvoiceToDraftResult>> MovePurchaseInvoiceToDraftAsync(MovePurchaseInvoiceToDraftCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ProcessPurchaseInvoiceAsync(ProcessPurchaseInvoiceCommand command);

    /// <summary>
    /// Rebooking, repairing and retrying accounting return result code types rather than result
    /// objects.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<RebookPurchaseInvoiceAccountingResultCode>> RebookPurchaseInvoiceAccountingAsync(RebookPurchaseInvoiceAccountingCommand command);

    [MustUseReturnValue]
    Task<Response<RebookPurchaseInvoicesResult>> RebookPurchaseInvoicesAsync(RebookPurchaseInvoicesCommand command);

    [MustUseReturnValue]
    Task<Response<RemovePurchaseInvoiceItemsFromStockResult>> RemovePurchaseInvoiceItemsFromStockAsync(RemovePurchaseInvoiceItemsFromStockCommand command);

    [MustUseReturnValue]
    Task<Response<RepairPurchaseInvoiceAccountingDataResultCode>> RepairPurchaseInvoiceAccountingDataAsync(RepairPurchaseInvoiceAccountingDataCommand command);

    [MustUseReturnValue]
    Task<Response<RetryPurchaseInvoiceAccountingBookingResultCode>> RetryPurchaseInvoiceAccountingBookingAsync(RetryPurchaseInvoiceAccountingBookingCommand command);

    [MustUseReturnValue]
    Task<Response<UpdatePurchaseInvoiceResult>> UpdatePurchaseInvoiceAsync(UpdatePurchaseInvoiceCommand command);

    /// <summary>
    /// Ban state is updated through a command named for invoices in the plural, and it returns only
    /// Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdatePurchaseInvoicesBanStateAsync(UpdatePurchaseInvoicesBanStateCommand command);
}
