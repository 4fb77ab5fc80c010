/*
 * Declares the async invoice client contract, which inherits IInvoiceApiServiceClient. It adds
 * Task-returning operations for invoice creation, lookup, paging, payment, booking, repair, email
 * reports and audit logs. Each takes a single command or request object and yields a Response
 * wrapper, so a caller awaits the Task and then checks the Response for the outcome. Because it
 * derives from the synchronous interface, a class implementing it must also implement every
 * inherited member. Result shapes vary: GetResult for single items, keyed lists for batch lookups,
 * read-only lists, result codes for state changes, and Unit for several operations.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IInvoiceApiServiceAsyncClient : IInvoiceApiServiceClient
    {
        #region Client methods
        /// <summary>
        /// Obsolete makes the compiler warn at every call site. Its message points to
        /// CreateInvoiceAndReserve, whose async counterpart here is CreateInvoiceAndReserveAsync;
        /// that method returns a CreateInvoiceResult instead of a bare int.
        /// </summary>
        [Obsolete("Please use CreateInvoiceAndReserve instead")]
        [MustUseReturnValue] Task<Response<int>> CreateInvoiceAsync(CreateInvoiceCommand command);
        [MustUseReturnValue] Task<Response<CapturePaymentResult>> CapturePaymentAsync(CapturePaymentCommand command);
        [MustUseReturnValue] Task<Response<CopyInvoiceResult>> CopyInvoiceAsync(CopyInvoiceCommand command);
        [MustUseReturnValue] Task<Response<CreateInvoiceResult>> CreateInvoiceAndReserveAsync(CreateInvoiceAndReserveCommand command);
        [MustUseReturnValue] Task<Response<DiscardInvoiceResult>> DiscardInvoiceAsync(DiscardInvoiceCommand command);
        [MustUseReturnValue] Task<Response<GetContraAccountSettingsResult>> GetContraAccountSettingsAsync(GetContraAccountSettingsRequest request);
        [MustUseReturnValue] Task<Response<GetResult<Invoice>>> GetInvoiceAsync(GetInvoiceRequest request);
        [MustUseReturnValue] Task<Response<GetResult<Invoice>>> GetInvoiceByNumericIdentifierAsync(GetInvoiceByNumericIdentifierRequest request);
        [MustUseReturnValue] Task<Response<GetResult<Invoice>>> GetInvoiceByIdentifierAsync(GetInvoiceByIdentifierRequest request);
        [MustUseReturnValue] Task<Response<GetListResult<CustomerSubscriptionReferenceInfo>>> GetInvoiceCustomerSubscriptionsAsync(GetInvoiceCustomerSubscriptionsRequest request);
        [MustUseReturnValue] Task<Response<GetListResult<SalesProductInstanceRentalInfo>>> GetInvoiceInstanceRentalsAsync(GetInvoiceInstanceRentalsRequest request);
        /// <summary>
        /// The by-ids and by-identifiers lookups key each Invoice by the int id or string
        /// identifier that was requested and return it in an IList. GetInvoicesBySalesOrderAsync,
        /// by contrast, returns plain Invoice items with no key.
        /// </summary>
        [MustUseReturnValue] Task<Response<IList<KeyedResult<int, Invoice>>>> GetInvoicesByIdsAsync(GetInvoicesByIdsRequest request);
        [MustUseReturnValue] Task<Response<IList<KeyedResult<string, Invoice>>>> GetInvoicesByIdentifiersAsync(GetInvoicesByIdentifiersRequest request);
        [MustUseReturnValue] Task<Response<IList<Invoice>>> GetInvoicesBySalesOrderAsync(GetInvoicesBySalesOrderRequest request);
        /// <summary>
        /// The count arrives as a GetResult&lt;int&gt; rather than a bare int, which is the same
        /// wrapper the single-invoice lookups use.
        /// </summary>
        [MustUseReturnValue] Task<Response<GetResult<int>>> GetInvoicesCountAsync(GetInvoicesCountRequest request);
        [MustUseReturnValue] Task<Response<IList<Invoice>>> LookupInvoiceAsPaymentSourceAsync(LookupInvoiceAsPaymentSourceRequest request);
        [MustUseReturnValue] Task<Response<MarkInvoicePaymentInProgressResultCode>> MarkInvoicePaymentInProgressAsync(MarkInvoicePaymentInProgressCommand command);
        [MustUseReturnValue] Task<Response<Unit>> MarkInvoicesDeliveredByAsync(MarkInvoicesDeliveredByCommand command);
        [MustUseReturnValue] Task<Response<Unit>> MoveInvoiceToDraftAsync(MoveInvoiceToDraftCommand command);
        [MustUseReturnValue] Task<Response<RegulatePurchaseBackOverpriceResultCode>> RegulatePurchaseBackOverpriceAsync(RegulatePurchaseBackOverpriceCommand command);
        [MustUseReturnValue] Task<Response<RepairInvoiceAccountingDataResultCode>> RepairInvoiceAccountingDataAsync(RepairInvoiceAccountingDataCommand command);
        /// <summary>
        /// There are two email paths. QueueInvoiceReportByEmailAsync returns a
        /// QueueEmailWithReportResult and SendInvoiceReportByEmailAsync returns a SendEmailResult,
        /// so callers handle a different result type depending on which one they call.
        /// </summary>
        [MustUseReturnValue] Task<Response<QueueEmailWithReportResult>> QueueInvoiceReportByEmailAsync(QueueInvoiceReportByEmailCommand command);
        [MustUseReturnValue] Task<Response<SendEmailResult>> SendInvoiceReportByEmailAsync(SendInvoiceReportByEmailCommand command);
        [MustUseReturnValue] Task<Response<InvoiceBookResult>> BookInvoiceAsync(BookInvoiceCommand command);
        [MustUseReturnValue] Task<Response<CancelEPayPaymentResult>> CancelEPayPaymentAsync(CancelEPayPaymentCommand command);
        [MustUseReturnValue] Task<Response<Unit>> RepairInvoiceAccountingFlowRelationAsync(RepairInvoiceAccountingFlowRelationCommand command);
        [MustUseReturnValue] Task<Response<RebookInvoiceResult>> RebookInvoiceAccountingAsync(RebookInvoiceAccountingCommand command);
        [MustUseReturnValue] Task<Response<Unit>> RegisterPaymentOnInvoiceAsync(RegisterPaymentOnInvoiceCommand command);
        [MustUseReturnValue] Task<Response<UpdateInvoiceResult>> UpdateInvoiceAsync(UpdateInvoiceCommand command);
        /// <summary>
        /// The default due date comes back as a DateTimeOffset, so the value carries its UTC offset
        /// along with the date and time.
        /// </summary>
        [MustUseReturnValue] Task<Response<DateTimeOffset>> GetDefaultInvoicePaymentDueDateAsync(GetDefaultInvoicePaymentDueDateRequest request);
        [MustUseReturnValue] Task<Response<Unit>> RepairInvoiceAsync(RepairInvoiceCommand command);
        [MustUseReturnValue] Task<Response<GetInvoicesPageResult>> GetInvoicesPageAsync(GetInvoicesPageRequest request);
        [MustUseReturnValue] Task<Response<TransferSalesOrderPaymentToInvoiceResult>> TransferSalesOrderPaymentToInvoiceAsync(TransferSalesOrderPaymentToInvoiceCommand command);
        [MustUseReturnValue] Task<Response<IReadOnlyList<SalesOrderTextLine>>> GetInvoiceTextLinesForSalesOrderAsync(GetInvoiceTextLinesForSalesOrderRequest request);
        [MustUseReturnValue] Task<Response<IReadOnlyList<ProductInstancePurchaseBackInfo>>> GetProductInstancePurchaseBacksAsync(GetProductInstancePurchaseBacksRequest request);
        /// <summary>
        /// GetInvoiceReportEmailFormAsync returns one FinancialReportEmailForm, while
        /// GetInvoiceReportEmailFormsAsync returns a ReportEmailForms object. Each takes its own
        /// request type.
        /// </summary>
        [MustUseReturnValue] Task<Response<FinancialReportEmailForm>> GetInvoiceReportEmailFormAsync(GetInvoiceReportEmailFormRequest request);
        [MustUseReturnValue] Task<Response<ReportEmailForms>> GetInvoiceReportEmailFormsAsync(GetInvoiceReportEmailFormsRequest request);
        [MustUseReturnValue] Task<Response<GetResult<InvoiceCustomerSubscriptionsContext>>> GetInvoiceCustomerSubscriptionsContextAsync(GetInvoiceCustomerSubscriptionsContextRequest request);
        [MustUseReturnValue] Task<Response<RetryInvoiceAccountingBookingResultCode>> RetryInvoiceAccountingBookingAsync(RetryInvoiceAccountingBookingCommand command);
        [MustUseReturnValue] Task<Response<GetAuditLogPageResult>> GetInvoiceAuditLogsAsync(GetInvoiceAuditLogsRequest request);
        /// <summary>
        /// The accounting records come back as a List&lt;DraftEntrySource&gt; nested in GetResult,
        /// inside Response, inside Task, so a caller unwraps three layers to reach the list.
        /// </summary>
        [MustUseReturnValue] Task<Response<GetResult<List<DraftEntrySource>>>> GetCalculatedInvoiceAccountingRecordsAsync(GetCalculatedInvoiceAccountingRecordsRequest request);
        #endregion
    }
}
