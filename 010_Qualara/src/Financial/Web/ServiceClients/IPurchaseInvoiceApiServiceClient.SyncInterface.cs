using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IPurchaseInvoiceApiServiceClient
    {
        /// <summary>
        /// Adds purchase invoice item to stock.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> AddPurchaseInvoiceItemToStock(
            AddPurchaseInvoiceItemToStockCommand command);

        /// <summary>
        /// Add willing to purchase product to stock
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> AddPurchaseInvoiceToStock(
            AddPurchaseInvoiceToStockCommand command);

        /// <summary>
        /// Books purchase invoice to one or many economic books.
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoiceBookResult> BookPurchaseInvoice(
            BookPurchaseInvoiceCommand command);

        /// <summary>
        /// Simulates (parts of) the batch execution ("sweep") of multiple PurchaseInvoices to check which of them can be booked into economic books successfully.
        /// Won't simulate preprocessing condition checks, however.
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoicesBookResult> BookPurchaseInvoices(
            BookPurchaseInvoicesCommand command);

        /// <summary>
        /// Checks if purchase invoice has related outgoing payments.
        /// </summary>
        [MustUseReturnValue]
        Response<RelatedOutgoingPaymentsCheckResult> CheckPurchaseInvoiceHasRelatedOutgoingPayments(
            CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest request);

        /// <summary>
        /// Copies purchase invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<CopyPurchaseInvoiceResult> CopyPurchaseInvoice(
            CopyPurchaseInvoiceCommand command);

        /// <summary>
        /// Creates purchase invoice and product instances.
        /// </summary>
        [MustUseReturnValue]
        Response<CreatePurchaseInvoiceResult> CreatePurchaseInvoice(
            CreatePurchaseInvoiceCommand command);

        /// <summary>
        /// Creates purchase invoice credit note and product instances;
        /// </summary>
        [MustUseReturnValue]
        Response<CreatePurchaseInvoiceCreditNoteResult> CreatePurchaseInvoiceCreditNote(
            CreatePurchaseInvoiceCreditNoteCommand command);

        /// <summary>
        /// Discards purchase invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> DiscardPurchaseInvoice(
            DiscardPurchaseInvoiceCommand command);

        /// <summary>
        /// Retrieves default payment date.
        /// </summary>
        [MustUseReturnValue]
        Response<DateTimeOffset> GetDefaultPurchaseInvoicePaymentDate(
            GetDefaultPurchaseInvoicePaymentDateRequest request);

        /// <summary>
        /// Retrieves single purchase invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoice>> GetPurchaseInvoice(
            GetPurchaseInvoiceRequest request);
        
        /// <summary>
        /// Retrieves purchase invoice audit logs as a paged result.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Audit.GetAuditLogPageResult> GetPurchaseInvoiceAuditLogs(
            GetPurchaseInvoiceAuditLogsRequest request);

        /// <summary>
        /// Retrieves purchase invoice by its identifier.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoice>> GetPurchaseInvoiceByIdentifier(
            GetPurchaseInvoiceByIdentifierRequest request);

        /// <summary>
        /// Retrieves a list of purchase invoice identifiers by ids.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, string>>> GetPurchaseInvoiceIdentifiers(
            GetPurchaseInvoiceIdentifiersRequest request);

        /// <summary>
        /// Retrieves a list of purchase invoices ids for payment.
        /// </summary>
        [MustUseReturnValue]
        Response<List<int>> GetPurchaseInvoiceIdsReadyForPayment(
            GetPurchaseInvoiceIdsReadyForPaymentRequest request);

        /// <summary>
        /// Retrieves purchase invoice item instance drafts.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<PurchaseProductInstanceDraft>> GetPurchaseInvoiceItemInstanceDrafts(
            GetPurchaseInvoiceItemInstanceDraftsRequest request);

        /// <summary>
        /// Retrieves purchase invoice item page.
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoiceItemPageResult> GetPurchaseInvoiceItemPage(
            GetPurchaseInvoiceItemPageRequest request);

        /// <summary>
        /// Retrieves purchase invoice preprocess state;
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoicePreprocessState>> GetPurchaseInvoicePreprocessState(
            GetPurchaseInvoicePreprocessStateRequest request);

        /// <summary>
        /// Retrieves a list of purchase invoices by requested identifiers.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<string, PurchaseInvoice>>> GetPurchaseInvoicesByIdentifiers(
            GetPurchaseInvoicesByIdentifiersRequest request);
        
        /// <summary>
        /// Retrieves a list of purchase invoices by identifiers.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, PurchaseInvoice>>> GetPurchaseInvoicesByIds(
            GetPurchaseInvoicesByIdsRequest request);

        /// <summary>
        /// Retrieves purchase invoices by purchase delivery.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<PurchaseInvoice>> GetPurchaseInvoicesByPurchaseDelivery(
            GetPurchaseInvoicesByPurchaseDeliveryRequest request);
        
        /// <summary>
        /// Retrieves purchase invoices by purchase order.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<PurchaseInvoice>> GetPurchaseInvoicesByPurchaseOrder(
            GetPurchaseInvoicesByPurchaseOrderRequest request);
        
        /// <summary>
        /// Retrieves purchase invoices by supplier reference.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<PurchaseInvoice>> GetPurchaseInvoicesBySupplierReference(
            GetPurchaseInvoicesBySupplierReferenceRequest request);
        
        /// <summary>
        /// Retrieves purchase invoices.
        /// </summary>
        [MustUseReturnValue]
        Response<GetPurchaseInvoicesPageResult> GetPurchaseInvoicesPage(
            GetPurchaseInvoicesPageRequest request);

        /// <summary>
        /// Retrieves purchase invoice stock adjustment differences.
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoiceStockAdjustmentDifference> GetPurchaseInvoiceStockAdjustmentDifference(
            GetPurchaseInvoiceStockAdjustmentDifferenceRequest request);

        /// <summary>
        /// Retrieves purchase invoice stock adjustment requisition summary.
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary> GetPurchaseInvoiceStockAdjustmentRequisitionsSummary(
            GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryRequest request);

        /// <summary>
        /// Retrieves bulk rebook purchase invoices failures.
        /// </summary>
        [MustUseReturnValue]
        Response<GetListResult<BulkRebookFailure>> GetRebookPurchaseInvoicesFailures(
            GetRebookPurchaseInvoicesFailuresRequest request);

        /// <summary>
        /// Retrieves bulk rebook purchase invoices summary.
        /// </summary>
        [MustUseReturnValue]
        Response<BulkRebookSummary> GetRebookPurchaseInvoicesSummary(
            GetRebookPurchaseInvoicesSummaryRequest request);

        /// <summary>
        /// Links an incoming email to a purchase invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Communication.Web.ServiceClients.LinkIncomingEmailToEntityResult> LinkIncomingEmailToPurchaseInvoice(
            LinkIncomingEmailToPurchaseInvoiceCommand command);

        /// <summary>
        /// Retrieves purchase invoices to play role of payment source valid for reimbursement.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<PurchaseInvoice>> LookupPurchaseInvoiceAsPaymentSource(
            LookupPurchaseInvoiceAsPaymentSourceRequest request);

        /// <summary>
        /// Moves purchase invoice to draft.
        /// </summary>
        [MustUseReturnValue]
        Response<MovePurchaseInvoiceToDraftResult> MovePurchaseInvoiceToDraft(
            MovePurchaseInvoiceToDraftCommand command);

        /// <summary>
        /// Processes purchase invoice by sending to eControl (for PaymentType="9")
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ProcessPurchaseInvoice(
            ProcessPurchaseInvoiceCommand command);

        /// <summary>
        /// Rebooks purchase invoice accounting.
        /// </summary>
        [MustUseReturnValue]
        Response<RebookPurchaseInvoiceAccountingResultCode> RebookPurchaseInvoiceAccounting(
            RebookPurchaseInvoiceAccountingCommand command);
        
        /// <summary>
        /// Rebooks purchase invoice accounting batch.
        /// </summary>
        [MustUseReturnValue]
        Response<RebookPurchaseInvoicesResult> RebookPurchaseInvoices(
            RebookPurchaseInvoicesCommand command);
        
        /// <summary>
        /// Removes purchase invoice item from stock and updates the quantity.
        /// </summary>
        [MustUseReturnValue]
        Response<RemovePurchaseInvoiceItemsFromStockResult> RemovePurchaseInvoiceItemsFromStock(
            RemovePurchaseInvoiceItemsFromStockCommand command);
        
        /// <summary>
        /// Repairs purchase invoice accounting data.
        /// </summary>
        [MustUseReturnValue]
        Response<RepairPurchaseInvoiceAccountingDataResultCode> RepairPurchaseInvoiceAccountingData(
            RepairPurchaseInvoiceAccountingDataCommand command);

        /// <summary>
        /// Retries purchase invoice accounting booking.
        /// </summary>
        [MustUseReturnValue]
        Response<RetryPurchaseInvoiceAccountingBookingResultCode> RetryPurchaseInvoiceAccountingBooking(
            RetryPurchaseInvoiceAccountingBookingCommand command);

        /// <summary>
        /// Updates purchase invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<UpdatePurchaseInvoiceResult> UpdatePurchaseInvoice(
            UpdatePurchaseInvoiceCommand command);
        
        /// <summary>
        /// Updates ban state on multiple purchase invoices.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdatePurchaseInvoicesBanState(
            UpdatePurchaseInvoicesBanStateCommand command);
    }
}
