/*
 * Declares the blocking contract a web-side caller uses to work with invoices. Commands each take
 * one command object and queries each take one request object. Every member returns a Response
 * wrapper, and Unit is the payload where a command returns nothing more. Unlike the other clients
 * in this document, no Task-returning twin interface is declared here, so every call through this
 * type waits for its result. The interface itself fixes no order between calls.
 */
using System;
using System.Collections.Generic;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IInvoiceApiServiceClient
{
    // Commands

    [MustUseReturnValue]
    Response<CreateInvoiceResult> CreateInvoiceAndReserve( CreateInvoiceAndReserveCommand command );
    
    /// <summary>
    /// The Obsolete attribute makes each call site compile with a warning. Switching to
    /// CreateInvoiceAndReserve changes the payload from a bare int to CreateInvoiceResult, so
    /// callers that read the int must be reworked.
    /// </summary>
    [Obsolete( "Please use CreateInvoiceAndReserve instead" )]
    [MustUseReturnValue]
    Response<int> CreateInvoice( CreateInvoiceCommand command );

    /// <summary>
    /// UpdateInvoice and CapturePayment return their own result types rather than Unit, so callers
    /// receive command-specific outcome data.
    /// </summary>
    [MustUseReturnValue]
    Response<UpdateInvoiceResult> UpdateInvoice( UpdateInvoiceCommand command );
    [MustUseReturnValue]
    Response<CapturePaymentResult> CapturePayment( CapturePaymentCommand command );

    [MustUseReturnValue]
    Response<CopyInvoiceResult> CopyInvoice( CopyInvoiceCommand command );

    [MustUseReturnValue]
    Response<CancelEPayPaymentResult> CancelEPayPayment( CancelEPayPaymentCommand command );

    [MustUseReturnValue]
    Response<DiscardInvoiceResult> DiscardInvoice( DiscardInvoiceCommand command );

    /// <summary>
    /// Returns no payload beyond the Response itself. MarkInvoicePaymentInProgress, by contrast,
    /// hands back a result code that the caller has to inspect.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> MarkInvoicesDeliveredBy( MarkInvoicesDeliveredByCommand command );

    [MustUseReturnValue]
    Response<MarkInvoicePaymentInProgressResultCode> MarkInvoicePaymentInProgress( MarkInvoicePaymentInProgressCommand command );

    [MustUseReturnValue]
    Response<TransferSalesOrderPaymentToInvoiceResult> TransferSalesOrderPaymentToInvoice( TransferSalesOrderPaymentToInvoiceCommand command );

    [MustUseReturnValue]
    Response<Unit> RegisterPaymentOnInvoice( RegisterPaymentOnInvoiceCommand command );

    [MustUseReturnValue]
    Response<InvoiceBookResult> BookInvoice( BookInvoiceCommand command );

    [MustUseReturnValue]
    Response<Unit> MoveInvoiceToDraft( MoveInvoiceToDraftCommand command );

    [MustUseReturnValue]
    Response<RebookInvoiceResult> RebookInvoiceAccounting( RebookInvoiceAccountingCommand command );

    [MustUseReturnValue]
    Response<RetryInvoiceAccountingBookingResultCode> RetryInvoiceAccountingBooking( RetryInvoiceAccountingBookingCommand command );

    [MustUseReturnValue]
    Response<RegulatePurchaseBackOverpriceResultCode> RegulatePurchaseBackOverprice( RegulatePurchaseBackOverpriceCommand command );

    [MustUseReturnValue]
    Response<RepairInvoiceAccountingDataResultCode> RepairInvoiceAccountingData( RepairInvoiceAccountingDataCommand command );

    [MustUseReturnValue]
    Response<Unit> RepairInvoiceAccountingFlowRelation( RepairInvoiceAccountingFlowRelationCommand command );

    /// <summary>
    /// Queueing and sending the invoice report are separate members with different result types, so
    /// a caller that switches between them must handle a different payload.
    /// </summary>
    [MustUseReturnValue]
    Response<QueueEmailWithReportResult> QueueInvoiceReportByEmail( QueueInvoiceReportByEmailCommand command );

    [MustUseReturnValue]
    Response<SendEmailResult> SendInvoiceReportByEmail( SendInvoiceReportByEmailCommand command );

    [MustUseReturnValue]
    Response<Unit> RepairInvoice( RepairInvoiceCommand command );

    // Queries

    [MustUseReturnValue]
    Response<GetResult<Invoice>> GetInvoice( GetInvoiceRequest request );

    /// <summary>
    /// The three single-invoice lookups (by id, by identifier and by numeric identifier) all return
    /// GetResult&lt;Invoice&gt;, so one handling path serves all of them.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<Invoice>> GetInvoiceByIdentifier( GetInvoiceByIdentifierRequest request );

    /// <summary>
    /// Batch lookups return KeyedResult entries, keyed by string here and by int in
    /// GetInvoicesByIds. Each returned invoice is matched to the key it carries, not to its
    /// position in the request.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<string, Invoice>>> GetInvoicesByIdentifiers( GetInvoicesByIdentifiersRequest request );

    [MustUseReturnValue]
    Response<IList<Invoice>> GetInvoicesBySalesOrder( GetInvoicesBySalesOrderRequest request );

    [MustUseReturnValue]
    Response<GetResult<Invoice>> GetInvoiceByNumericIdentifier( GetInvoiceByNumericIdentifierRequest request );

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, Invoice>>> GetInvoicesByIds( GetInvoicesByIdsRequest request );

    [MustUseReturnValue]
    Response<DateTimeOffset> GetDefaultInvoicePaymentDueDate( GetDefaultInvoicePaymentDueDateRequest request );

    /// <summary>
    /// This count is wrapped in GetResult&lt;int&gt;, unlike GetInvoiceAttachmentsCount, which
    /// returns a bare int.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<int>> GetInvoicesCount( GetInvoicesCountRequest request );

    [MustUseReturnValue]
    Response<GetContraAccountSettingsResult> GetContraAccountSettings( GetContraAccountSettingsRequest request );

    [MustUseReturnValue]
    Response<GetInvoicesPageResult> GetInvoicesPage( GetInvoicesPageRequest request );

    [MustUseReturnValue]
    Response<GetResult<InvoiceCustomerSubscriptionsContext>> GetInvoiceCustomerSubscriptionsContext( GetInvoiceCustomerSubscriptionsContextRequest request );

    [MustUseReturnValue]
    Response<GetListResult<CustomerSubscriptionReferenceInfo>> GetInvoiceCustomerSubscriptions( GetInvoiceCustomerSubscriptionsRequest request );

    [MustUseReturnValue]
    Response<GetListResult<SalesProductInstanceRentalInfo>> GetInvoiceInstanceRentals( GetInvoiceInstanceRentalsRequest request );

    [MustUseReturnValue]
    Response<GetResult<List<DraftEntrySource>>> GetCalculatedInvoiceAccountingRecords( GetCalculatedInvoiceAccountingRecordsRequest request );

    [MustUseReturnValue]
    Response<FinancialReportEmailForm> GetInvoiceReportEmailForm( GetInvoiceReportEmailFormRequest request );

    [MustUseReturnValue]
    Response<ReportEmailForms> GetInvoiceReportEmailForms( GetInvoiceReportEmailFormsRequest request );
    
    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetInvoiceAuditLogs( GetInvoiceAuditLogsRequest request );

    /// <summary>
    /// Returns a read-only list, while GetInvoicesBySalesOrder and LookupInvoiceAsPaymentSource
    /// return a mutable IList.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<ProductInstancePurchaseBackInfo>> GetProductInstancePurchaseBacks( GetProductInstancePurchaseBacksRequest request );

    [MustUseReturnValue]
    Response<IList<Invoice>> LookupInvoiceAsPaymentSource( LookupInvoiceAsPaymentSourceRequest request );

    [MustUseReturnValue]
    Response<IReadOnlyList<SalesOrderTextLine>> GetInvoiceTextLinesForSalesOrder( GetInvoiceTextLinesForSalesOrderRequest request );
}
