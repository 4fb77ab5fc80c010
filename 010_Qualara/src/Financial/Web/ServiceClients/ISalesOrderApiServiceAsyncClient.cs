/*
 * Declares the asynchronous form of the sales order service client. Each operation takes one
 * command or request object and returns a task that completes with a Response wrapping that
 * operation's typed result. Because the interface extends ISalesOrderApiServiceClient, an
 * implementation must supply the inherited members as well, and a caller holding this type can use
 * either set. Every method is marked MustUseReturnValue. The methods are independent declarations,
 * with no shared state and no call order set here.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.TextSubstitution;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Adding a method here obliges every implementation of this interface to add it too, while the
	/// inherited client contract stays as it is.
	/// </summary>
	public interface ISalesOrderApiServiceAsyncClient : ISalesOrderApiServiceClient
	{
		/// <summary>
		/// Each parameter type is named after its method minus the Async suffix and ends in either
		/// Command or Request. For example, AbortSalesOrderAsync takes an AbortSalesOrderCommand
		/// and GetSalesOrderAsync takes a GetSalesOrderRequest. New members should keep that
		/// pairing so the name alone tells a caller which type to build.
		/// </summary>
		[MustUseReturnValue] Task<Response<AbortSalesOrderResult>> AbortSalesOrderAsync(AbortSalesOrderCommand command);
		/// <summary>
		/// The three convert operations, together with RepairSalesOrderAccountingDataAsync, return
		/// a result code type inside the Response rather than a result object. A caller therefore
		/// checks that code after unwrapping the Response, rather than reading fields of a payload.
		/// </summary>
		[MustUseReturnValue] Task<Response<AbortConvertSalesOrderResultCode>> AbortConvertSalesOrderAsync(AbortConvertSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<AddProductsToSalesOrderResult>> AddProductsToSalesOrderAsync(AddProductsToSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<AddProductToSalesOrderResult>> AddProductToSalesOrderAsync(AddProductToSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<CaptureSalesOrderPaymentResult>> CaptureSalesOrderPaymentAsync(CaptureSalesOrderPaymentCommand command);
		/// <summary>
		/// The two existence checks return dedicated existence types rather than a bool, so any
		/// added field reaches callers without changing these signatures.
		/// </summary>
		[MustUseReturnValue] Task<Response<SalesOrderCustomerSubscriptionsExistence>> CheckSalesOrderCustomerSubscriptionsExistenceAsync(CheckSalesOrderCustomerSubscriptionsExistenceRequest request);
		[MustUseReturnValue] Task<Response<SalesOrderInstanceRentalsExistence>> CheckSalesOrderInstanceRentalsExistenceAsync(CheckSalesOrderInstanceRentalsExistenceRequest request);
		[MustUseReturnValue] Task<Response<CheckSalesOrderItemsMissInstancesResult>> CheckSalesOrderItemsMissInstancesAsync(CheckSalesOrderItemsMissInstancesRequest request);
		[MustUseReturnValue] Task<Response<CompleteConvertSalesOrderResultCode>> CompleteConvertSalesOrderAsync(CompleteConvertSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<CompleteSalesOrderFlowResult>> CompleteSalesOrderAsync(CompleteSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<CopySalesOrderResult>> CopySalesOrderAsync(CopySalesOrderCommand command);
		[MustUseReturnValue] Task<Response<CreateInvoiceBasedOnSalesOrderResult>> CreateInvoiceBasedOnSalesOrderAsync(CreateInvoiceBasedOnSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<IList<ProductInstanceSalesOrderReservationStatus>>> GetInstancesSalesOrderReservationStatusAsync(GetInstancesSalesOrderReservationStatusRequest request);
		[MustUseReturnValue] Task<Response<InvoiceActionsStateResult>> GetInvoiceActionsStateAsync(GetInvoiceActionsStateRequest request);
		[MustUseReturnValue] Task<Response<IList<SalesOrder>>> GetNotInvoicedSalesOrdersAsync(GetNotInvoicedSalesOrdersRequest request);
		/// <summary>
		/// The single-item reads (parsed message, parsed notes, the three GetSalesOrder variants
		/// and communication info) wrap their item in GetResult&lt;T&gt; inside the Response.
		/// Reaching the entity takes two unwrapping steps: first the Response, then the GetResult.
		/// </summary>
		[MustUseReturnValue] Task<Response<GetResult<ParsedSalesOrderMessage>>> GetParsedSalesOrderMessageAsync(GetParsedSalesOrderMessageRequest request);
		[MustUseReturnValue] Task<Response<GetResult<SalesOrderNotes>>> GetParsedSalesOrderNotesWithTransientFieldsAsync(GetParsedSalesOrderNotesWithTransientFieldsRequest request);
		[MustUseReturnValue] Task<Response<GetResult<SalesOrder>>> GetSalesOrderAsync(GetSalesOrderRequest request);
		[MustUseReturnValue] Task<Response<GetAuditLogPageResult>> GetSalesOrderAuditLogsAsync(GetSalesOrderAuditLogsRequest request);
		[MustUseReturnValue] Task<Response<GetResult<SalesOrder>>> GetSalesOrderByIdentifierAsync(GetSalesOrderByIdentifierRequest request);
		[MustUseReturnValue] Task<Response<GetResult<SalesOrder>>> GetSalesOrderByNumericIdentifierAsync(GetSalesOrderByNumericIdentifierRequest request);
		[MustUseReturnValue] Task<Response<GetResult<SalesOrderCommunicationInfo>>> GetSalesOrderCommunicationInfoAsync(GetSalesOrderCommunicationInfoRequest request);
		/// <summary>
		/// The subscription and rental listings use GetListResult&lt;T&gt;, while other list reads
		/// return a bare IList or List in the Response.
		/// </summary>
		[MustUseReturnValue] Task<Response<GetListResult<SalesOrderCustomerSubscriptionReference>>> GetSalesOrderCustomerSubscriptionsAsync(GetSalesOrderCustomerSubscriptionsRequest request);
		/// <summary>
		/// GetSalesOrderIdentifiersAsync, GetSalesOrdersByIdsAsync and
		/// GetSalesOrdersChildrenInfoAsync each return a list of KeyedResult with an int key, so
		/// every value arrives paired with an int rather than as a plain sequence.
		/// </summary>
		[MustUseReturnValue] Task<Response<IList<KeyedResult<int, string>>>> GetSalesOrderIdentifiersAsync(GetSalesOrderIdentifiersRequest request);
		[MustUseReturnValue] Task<Response<GetListResult<SalesOrderProductInstanceRental>>> GetSalesOrderInstanceRentalsAsync(GetSalesOrderInstanceRentalsRequest request);
		[MustUseReturnValue] Task<Response<InstancesEligibleToBeMarkedServiced>> GetSalesOrderInstancesEligibleToBeMarkedServicedAsync(GetSalesOrderInstancesEligibleToBeMarkedServicedRequest request);
		[MustUseReturnValue] Task<Response<StockLocation>> GetSalesOrderItemStockLocationAsync(GetSalesOrderItemStockLocationRequest request);
		[MustUseReturnValue] Task<Response<IList<Placeholder>>> GetSalesOrderPlaceholdersAsync(GetSalesOrderPlaceholdersRequest request);
		[MustUseReturnValue] Task<Response<FinancialReportEmailForm>> GetSalesOrderReportEmailFormAsync(GetSalesOrderReportEmailFormRequest request);
		[MustUseReturnValue] Task<Response<ReportEmailForms>> GetSalesOrderReportEmailFormsAsync(GetSalesOrderReportEmailFormsRequest request);
		[MustUseReturnValue] Task<Response<IList<KeyedResult<int, SalesOrder>>>> GetSalesOrdersByIdsAsync(GetSalesOrdersByIdsRequest request);
		[MustUseReturnValue] Task<Response<IList<SalesOrder>>> GetSalesOrdersByParentAsync(GetSalesOrdersByParentRequest request);
		[MustUseReturnValue] Task<Response<IList<KeyedResult<int, ChildSalesOrderInfo>>>> GetSalesOrdersChildrenInfoAsync(GetSalesOrdersChildrenInfoRequest request);
		[MustUseReturnValue] Task<Response<GetSalesOrdersPageResult>> GetSalesOrdersPageAsync(GetSalesOrdersPageRequest request);
		[MustUseReturnValue] Task<Response<SalesOrdersReadinessStatistics>> GetSalesOrdersReadinessStatisticsAsync(GetSalesOrdersReadinessStatisticsRequest request);
		/// <summary>
		/// This is the only method here whose payload is the concrete List&lt;SalesOrder&gt; rather
		/// than IList. Changing it to IList would alter the signature that every implementer and
		/// caller compiles against.
		/// </summary>
		[MustUseReturnValue] Task<Response<List<SalesOrder>>> LookupSalesOrdersAsync(LookupSalesOrdersRequest request);
		[MustUseReturnValue] Task<Response<MarkSalesOrderCompletedResult>> MarkSalesOrderCompletedAsync(MarkSalesOrderCompletedCommand command);
		[MustUseReturnValue] Task<Response<MarkSalesOrderPaymentCapturedResult>> MarkSalesOrderPaymentCapturedAsync(MarkSalesOrderPaymentCapturedCommand command);
		/// <summary>
		/// The five Unit-returning operations (MarkSalesOrderSupportBulkInvoicingAsync,
		/// MarkSalesOrderWorkDoneAsync, MoveToDraftAsync, ReopenSalesOrderAsync and
		/// RepairSalesOrderAsync) carry no result data beyond the Response itself.
		/// </summary>
		[MustUseReturnValue] Task<Response<Unit>> MarkSalesOrderSupportBulkInvoicingAsync(MarkSalesOrderSupportBulkInvoicingCommand command);
		/// <summary>
		/// The plural form returns a MarkSalesOrdersWorkDoneResult, while the singular
		/// MarkSalesOrderWorkDoneAsync below returns Unit. Code switching between the two must
		/// change how it reads the outcome.
		/// </summary>
		[MustUseReturnValue] Task<Response<MarkSalesOrdersWorkDoneResult>> MarkSalesOrdersWorkDoneAsync(MarkSalesOrdersWorkDoneCommand command);
		[MustUseReturnValue] Task<Response<Unit>> MarkSalesOrderWorkDoneAsync(MarkSalesOrderWorkDoneCommand command);
		[MustUseReturnValue] Task<Response<Unit>> MoveToDraftAsync(MoveToDraftCommand command);
		/// <summary>
		/// Queueing and sending a report by email are separate operations with different result
		/// types, QueueEmailWithReportResult here and SendEmailResult for
		/// SendSalesOrderReportByEmailAsync.
		/// </summary>
		[MustUseReturnValue] Task<Response<QueueEmailWithReportResult>> QueueSalesOrderReportByEmailAsync(QueueSalesOrderReportByEmailCommand command);
		[MustUseReturnValue] Task<Response<Unit>> ReopenSalesOrderAsync(ReopenSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<RepairSalesOrderAccountingDataResultCode>> RepairSalesOrderAccountingDataAsync(RepairSalesOrderAccountingDataCommand command);
		[MustUseReturnValue] Task<Response<Unit>> RepairSalesOrderAsync(RepairSalesOrderCommand command);
		/// <summary>
		/// Stock reservation returns a StockAllocationResult rather than a sales-order-specific
		/// type, so its payload shape follows that shared type.
		/// </summary>
		[MustUseReturnValue] Task<Response<StockAllocationResult>> ReserveSalesOrderOnStockAsync(ReserveSalesOrderOnStockCommand command);
		[MustUseReturnValue] Task<Response<ScanSalesOrderItemResult>> ScanSalesOrderItemAsync(ScanSalesOrderItemCommand command);
		[MustUseReturnValue] Task<Response<SendEmailResult>> SendSalesOrderReportByEmailAsync(SendSalesOrderReportByEmailCommand command);
		[MustUseReturnValue] Task<Response<SetSalesOrderReadyResult>> SetSalesOrderReadyAsync(SetSalesOrderReadyCommand command);
		[MustUseReturnValue] Task<Response<StartConvertSalesOrderResultCode>> StartConvertSalesOrderAsync(StartConvertSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<UpdateSalesOrderResult>> UpdateSalesOrderAsync(UpdateSalesOrderCommand command);
		/// <summary>
		/// The create, main-task and discard operations each return their own result type within
		/// the Response, like the other non-Unit commands.
		/// </summary>
		[MustUseReturnValue] Task<Response<CreateSalesOrderResult>> CreateSalesOrderAsync(CreateSalesOrderCommand command);
		[MustUseReturnValue] Task<Response<SalesOrderMainTaskCreationResult>> CreateSalesOrderMainTaskAsync(CreateSalesOrderMainTaskCommand command);
		[MustUseReturnValue] Task<Response<DiscardSalesOrderResult>> DiscardSalesOrderAsync(DiscardSalesOrderCommand command);
	}
}
