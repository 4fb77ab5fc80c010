/*
 * Declares the blocking purchase invoice service contract that
 * IPurchaseInvoiceApiServiceAsyncClient extends. Its 39 methods return Response<T> directly, and
 * each is annotated with MustUseReturnValue. Writes take a command object and reads take a request
 * object. The operations cover creation, copying, credit notes, moving to draft, processing,
 * booking, stock changes, rebooking, repairing accounting data and retrying a booking.
 */
using System;
using System.Collections.Generic;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseInvoiceApiServiceClient
{
    /// <summary>
    /// Changing a signature here also calls for a change to the Async counterpart in the derived
    /// interface, where every method has a match with the same parameter type.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> AddPurchaseInvoiceItemToStock(AddPurchaseInvoiceItemToStockCommand command);

    [MustUseReturnValue]
    Response<Unit> AddPurchaseInvoiceToStock(AddPurchaseInvoiceToStockCommand command);

    [MustUseReturnValue]
    Response<PurchaseInvoiceBookResult> BookPurchaseInvoice(BookPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Response<PurchaseInvoicesBookResult> BookPurchaseInvoices(BookPurchaseInvoicesCommand command);

    /// <summary>
    /// The check for related outgoing payments returns a dedicated result type rather than a bare
    /// bool, unlike IsDeliveryItemUsedInAnyInvoice on the delivery client.
    /// </summary>
    [MustUseReturnValue]
    Response<RelatedOutgoingPaymentsCheckResult> CheckPurchaseInvoiceHasRelatedOutgoingPayments(CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest request);

    [MustUseReturnValue]
    Response<CopyPurchaseInvoiceResult> CopyPurchaseInvoice(CopyPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Response<CreatePurchaseInvoiceResult> CreatePurchaseInvoice(CreatePurchaseInvoiceCommand command);

    /// <summary>
    /// A credit note is created from its own command with its own result type, separate from
    /// CreatePurchaseInvoice and CopyPurchaseInvoice.
    /// </summary>
    [MustUseReturnValue]
    Response<CreatePurchaseInvoiceCreditNoteResult> CreatePurchaseInvoiceCreditNote(CreatePurchaseInvoiceCreditNoteCommand command);

    [MustUseReturnValue]
    Response<Unit> DiscardPurchaseInvoice(DiscardPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Response<DateTimeOffset> GetDefaultPurchaseInvoicePaymentDate(GetDefaultPurchaseInvoicePaymentDateRequest request);

    /// <summary>
    /// Single-invoice reads, by request or by identifier, both return
    /// GetResult&lt;PurchaseInvoice&gt;, the same wrapper the delivery client uses for its single
    /// reads.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<PurchaseInvoice>> GetPurchaseInvoice(GetPurchaseInvoiceRequest request);

    /// <summary>
    /// Audit log pages use GetAuditLogPageResult, a type not named for purchase invoices.
    /// </summary>
    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetPurchaseInvoiceAuditLogs(GetPurchaseInvoiceAuditLogsRequest request);

    [MustUseReturnValue]
    Response<GetResult<PurchaseInvoice>> GetPurchaseInvoiceByIdentifier(GetPurchaseInvoiceByIdentifierRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, string>>> GetPurchaseInvoiceIdentifiers(GetPurchaseInvoiceIdentifiersRequest request);

    [MustUseReturnValue]
    Response<List<int>> GetPurchaseInvoiceIdsReadyForPayment(GetPurchaseInvoiceIdsReadyForPaymentRequest request);

    [MustUseReturnValue]
    Response<IList<PurchaseProductInstanceDraft>> GetPurchaseInvoiceItemInstanceDrafts(GetPurchaseInvoiceItemInstanceDraftsRequest request);

    [MustUseReturnValue]
    Response<PurchaseInvoiceItemPageResult> GetPurchaseInvoiceItemPage(GetPurchaseInvoiceItemPageRequest request);

    /// <summary>
    /// The preprocess state read mirrors GetPurchaseDeliveryPreprocessState and wraps its state in
    /// GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<PurchaseInvoicePreprocessState>> GetPurchaseInvoicePreprocessState(GetPurchaseInvoicePreprocessStateRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<string, PurchaseInvoice>>> GetPurchaseInvoicesByIdentifiers(GetPurchaseInvoicesByIdentifiersRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, PurchaseInvoice>>> GetPurchaseInvoicesByIds(GetPurchaseInvoicesByIdsRequest request);

    /// <summary>
    /// Invoices can be listed by delivery, by order or by supplier reference, and each of these
    /// returns an unkeyed IList.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<PurchaseInvoice>> GetPurchaseInvoicesByPurchaseDelivery(GetPurchaseInvoicesByPurchaseDeliveryRequest request);

    [MustUseReturnValue]
    Response<IList<PurchaseInvoice>> GetPurchaseInvoicesByPurchaseOrder(GetPurchaseInvoicesByPurchaseOrderRequest request);

    [MustUseReturnValue]
    Response<IList<PurchaseInvoice>> GetPurchaseInvoicesBySupplierReference(GetPurchaseInvoicesBySupplierReferenceRequest request);

    [MustUseReturnValue]
    Response<GetPurchaseInvoicesPageResult> GetPurchaseInvoicesPage(GetPurchaseInvoicesPageRequest request);

    [MustUseReturnValue]
    Response<PurchaseInvoiceStockAdjustmentDifference> GetPurchaseInvoiceStockAdjustmentDifference(GetPurchaseInvoiceStockAdjustmentDifferenceRequest request);

    [MustUseReturnValue]
    Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary> GetPurchaseInvoiceStockAdjustmentRequisitionsSummary(GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryRequest request);

    /// <summary>
    /// Failures come back as a GetListResult of BulkRebookFailure, a list wrapper distinct from the
    /// plain IList results elsewhere.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<BulkRebookFailure>> GetRebookPurchaseInvoicesFailures(GetRebookPurchaseInvoicesFailuresRequest request);

    [MustUseReturnValue]
    Response<BulkRebookSummary> GetRebookPurchaseInvoicesSummary(GetRebookPurchaseInvoicesSummaryRequest request);

    [MustUseReturnValue]
    Response<LinkIncomingEmailToEntityResult> LinkIncomingEmailToPurchaseInvoice(LinkIncomingEmailToPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Response<IList<PurchaseInvoice>> LookupPurchaseInvoiceAsPaymentSource(LookupPurchaseInvoiceAsPaymentSourceRequest request);

    /// <summary>
    /// Moving to draft returns a result type here, whereas MovePurchaseDeliveryToDraft on the
    /// delivery client returns only Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<MovePurchaseInvoiceToDraftResult> MovePurchaseInvoiceToDraft(MovePurchaseInvoiceToDraftCommand command);

    /// <summary>
    /// Processing an invoice returns only Unit, while ProcessPurchaseDelivery returns a
    /// ProcessPurchaseDeliveryResult.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ProcessPurchaseInvoice(ProcessPurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Response<RebookPurchaseInvoiceAccountingResultCode> RebookPurchaseInvoiceAccounting(RebookPurchaseInvoiceAccountingCommand command);

    [MustUseReturnValue]
    Response<RebookPurchaseInvoicesResult> RebookPurchaseInvoices(RebookPurchaseInvoicesCommand command);

    /// <summary>
    /// Removing items from stock returns a result type, unlike adding an invoice or an item to
    /// stock, which both return Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<RemovePurchaseInvoiceItemsFromStockResult> RemovePurchaseInvoiceItemsFromStock(RemovePurchaseInvoiceItemsFromStockCommand command);

    [MustUseReturnValue]
    Response<RepairPurchaseInvoiceAccountingDataResultCode> RepairPurchaseInvoiceAccountingData(RepairPurchaseInvoiceAccountingDataCommand command);

    /// <summary>
    /// Retrying a booking, repairing accounting data and rebooking each have their own result code
    /// type.
    /// </summary>
    [MustUseReturnValue]
    Response<RetryPurchaseInvoiceAccountingBookingResultCode> RetryPurchaseInvoiceAccountingBooking(RetryPurchaseInvoiceAccountingBookingCommand command);

    [MustUseReturnValue]
    Response<UpdatePurchaseInvoiceResult> UpdatePurchaseInvoice(UpdatePurchaseInvoiceCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdatePurchaseInvoicesBanState(UpdatePurchaseInvoicesBanStateCommand command);
}
