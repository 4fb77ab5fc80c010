/*
 * Declares the blocking contract through which web code calls the sales order API. Every operation
 * takes one argument and returns its outcome wrapped in Response<T>, and every member carries the
 * MustUseReturnValue attribute. Operations named Check, Get or Lookup take a ...Request object,
 * and all others take a ...Command object. Payloads vary between dedicated result or result-code
 * types, GetResult and GetListResult wrappers, lists of KeyedResult pairs keyed by int, plain
 * lists, and Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesOrderApiServiceClient
    {
        /// <summary>
        /// One of three ConvertSalesOrder calls (Start, Complete and Abort), and all three return a
        /// dedicated ...ResultCode type rather than a result object.
        /// </summary>
        [MustUseReturnValue]
        Response<AbortConvertSalesOrderResultCode> AbortConvertSalesOrder(AbortConvertSalesOrderCommand command);

        [MustUseReturnValue]
        Response<AbortSalesOrderResult> AbortSalesOrder(AbortSalesOrderCommand command);

        /// <summary>
        /// Plural counterpart of AddProductToSalesOrder below; the two take different command types
        /// and return different result types.
        /// </summary>
        [MustUseReturnValue]
        Response<AddProductsToSalesOrderResult> AddProductsToSalesOrder(AddProductsToSalesOrderCommand command);

        [MustUseReturnValue]
        Response<AddProductToSalesOrderResult> AddProductToSalesOrder(AddProductToSalesOrderCommand command);

        [MustUseReturnValue]
        Response<CaptureSalesOrderPaymentResult> CaptureSalesOrderPayment(CaptureSalesOrderPaymentCommand command);

        /// <summary>
        /// This call and CheckSalesOrderInstanceRentalsExistence return existence types, while
        /// GetSalesOrderCustomerSubscriptions and GetSalesOrderInstanceRentals further down return
        /// the full lists in a GetListResult.
        /// </summary>
        [MustUseReturnValue]
        Response<SalesOrderCustomerSubscriptionsExistence> CheckSalesOrderCustomerSubscriptionsExistence(CheckSalesOrderCustomerSubscriptionsExistenceRequest request);

        [MustUseReturnValue]
        Response<SalesOrderInstanceRentalsExistence> CheckSalesOrderInstanceRentalsExistence(CheckSalesOrderInstanceRentalsExistenceRequest request);

        [MustUseReturnValue]
        Response<CheckSalesOrderItemsMissInstancesResult> CheckSalesOrderItemsMissInstances(CheckSalesOrderItemsMissInstancesRequest request);

        [MustUseReturnValue]
        Response<CompleteConvertSalesOrderResultCode> CompleteConvertSalesOrder(CompleteConvertSalesOrderCommand command);

        /// <summary>
        /// Returns CompleteSalesOrderFlowResult, a different type from the
        /// MarkSalesOrderCompletedResult returned by MarkSalesOrderCompleted.
        /// </summary>
        [MustUseReturnValue]
        Response<CompleteSalesOrderFlowResult> CompleteSalesOrder(CompleteSalesOrderCommand command);

        [MustUseReturnValue]
        Response<CopySalesOrderResult> CopySalesOrder(CopySalesOrderCommand command);

        [MustUseReturnValue]
        Response<CreateInvoiceBasedOnSalesOrderResult> CreateInvoiceBasedOnSalesOrder(CreateInvoiceBasedOnSalesOrderCommand command);

        [MustUseReturnValue]
        Response<CreateSalesOrderResult> CreateSalesOrder(CreateSalesOrderCommand command);

        [MustUseReturnValue]
        Response<SalesOrderMainTaskCreationResult> CreateSalesOrderMainTask(CreateSalesOrderMainTaskCommand command);

        [MustUseReturnValue]
        Response<DiscardSalesOrderResult> DiscardSalesOrder(DiscardSalesOrderCommand command);

        /// <summary>
        /// Reservation statuses come back as a plain IList inside the Response, with no GetResult
        /// or KeyedResult wrapper.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<ProductInstanceSalesOrderReservationStatus>> GetInstancesSalesOrderReservationStatus(GetInstancesSalesOrderReservationStatusRequest request);

        [MustUseReturnValue]
        Response<InvoiceActionsStateResult> GetInvoiceActionsState(GetInvoiceActionsStateRequest request);

        [MustUseReturnValue]
        Response<IList<SalesOrder>> GetNotInvoicedSalesOrders(GetNotInvoicedSalesOrdersRequest request);

        /// <summary>
        /// This lookup and the ones after it spell out Qualara.Core.Contract.Api.Response.Result in
        /// full because this file imports only Qualara.Core.Contract.Api.Response and not its
        /// Result namespace.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ParsedSalesOrderMessage>> GetParsedSalesOrderMessage(GetParsedSalesOrderMessageRequest request);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<SalesOrderNotes>> GetParsedSalesOrderNotesWithTransientFields(GetParsedSalesOrderNotesWithTransientFieldsRequest request);

        /// <summary>
        /// GetSalesOrder, GetSalesOrderByIdentifier and GetSalesOrderByNumericIdentifier all yield
        /// GetResult&lt;SalesOrder&gt; and differ only in the request type used to find the order.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<SalesOrder>> GetSalesOrder(GetSalesOrderRequest request);

        /// <summary>
        /// The page result type comes from Qualara.Core.Contract.Api.Audit, named in full because
        /// that namespace is not imported here.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Audit.GetAuditLogPageResult> GetSalesOrderAuditLogs(GetSalesOrderAuditLogsRequest request);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<SalesOrder>> GetSalesOrderByIdentifier(GetSalesOrderByIdentifierRequest request);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<SalesOrder>> GetSalesOrderByNumericIdentifier(GetSalesOrderByNumericIdentifierRequest request);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<SalesOrderCommunicationInfo>> GetSalesOrderCommunicationInfo(GetSalesOrderCommunicationInfoRequest request);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<SalesOrderCustomerSubscriptionReference>> GetSalesOrderCustomerSubscriptions(GetSalesOrderCustomerSubscriptionsRequest request);

        /// <summary>
        /// Each KeyedResult pairs an int key with a string value, and the list is returned as is
        /// rather than in a GetListResult.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, string>>> GetSalesOrderIdentifiers(GetSalesOrderIdentifiersRequest request);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<SalesOrderProductInstanceRental>> GetSalesOrderInstanceRentals(GetSalesOrderInstanceRentalsRequest request);

        [MustUseReturnValue]
        Response<InstancesEligibleToBeMarkedServiced> GetSalesOrderInstancesEligibleToBeMarkedServiced(GetSalesOrderInstancesEligibleToBeMarkedServicedRequest request);

        [MustUseReturnValue]
        Response<StockLocation> GetSalesOrderItemStockLocation(GetSalesOrderItemStockLocationRequest request);

        /// <summary>
        /// Placeholder comes from Qualara.Core.Contract.TextSubstitution, named in full because
        /// that namespace is not imported here.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<Qualara.Core.Contract.TextSubstitution.Placeholder>> GetSalesOrderPlaceholders(GetSalesOrderPlaceholdersRequest request);

        /// <summary>
        /// Singular counterpart of GetSalesOrderReportEmailForms: this call returns one
        /// FinancialReportEmailForm, while the next returns a ReportEmailForms object.
        /// </summary>
        [MustUseReturnValue]
        Response<FinancialReportEmailForm> GetSalesOrderReportEmailForm(GetSalesOrderReportEmailFormRequest request);

        [MustUseReturnValue]
        Response<ReportEmailForms> GetSalesOrderReportEmailForms(GetSalesOrderReportEmailFormsRequest request);

        /// <summary>
        /// Keyed by int like GetSalesOrderIdentifiers, so each returned SalesOrder arrives paired
        /// with its key.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, SalesOrder>>> GetSalesOrdersByIds(GetSalesOrdersByIdsRequest request);

        [MustUseReturnValue]
        Response<IList<SalesOrder>> GetSalesOrdersByParent(GetSalesOrdersByParentRequest request);

        [MustUseReturnValue]
        Response<IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ChildSalesOrderInfo>>> GetSalesOrdersChildrenInfo(GetSalesOrdersChildrenInfoRequest request);

        [MustUseReturnValue]
        Response<GetSalesOrdersPageResult> GetSalesOrdersPage(GetSalesOrdersPageRequest request);

        [MustUseReturnValue]
        Response<SalesOrdersReadinessStatistics> GetSalesOrdersReadinessStatistics(GetSalesOrdersReadinessStatisticsRequest request);

        /// <summary>
        /// The only member here whose list comes back as the concrete List&lt;SalesOrder&gt; rather
        /// than IList.
        /// </summary>
        [MustUseReturnValue]
        Response<List<SalesOrder>> LookupSalesOrders(LookupSalesOrdersRequest request);

        [MustUseReturnValue]
        Response<MarkSalesOrderCompletedResult> MarkSalesOrderCompleted(MarkSalesOrderCompletedCommand command);

        [MustUseReturnValue]
        Response<MarkSalesOrderPaymentCapturedResult> MarkSalesOrderPaymentCaptured(MarkSalesOrderPaymentCapturedCommand command);

        /// <summary>
        /// One of five calls here whose Response carries Unit instead of a result type, the others
        /// being MarkSalesOrderWorkDone, MoveToDraft, ReopenSalesOrder and RepairSalesOrder.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> MarkSalesOrderSupportBulkInvoicing(MarkSalesOrderSupportBulkInvoicingCommand command);

        /// <summary>
        /// The plural form returns MarkSalesOrdersWorkDoneResult, while the single-order
        /// MarkSalesOrderWorkDone below returns only Unit.
        /// </summary>
        [MustUseReturnValue]
        Response<MarkSalesOrdersWorkDoneResult> MarkSalesOrdersWorkDone(MarkSalesOrdersWorkDoneCommand command);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> MarkSalesOrderWorkDone(MarkSalesOrderWorkDoneCommand command);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> MoveToDraft(MoveToDraftCommand command);

        /// <summary>
        /// The queue and send report calls both return types from
        /// Qualara.Communication.Web.ServiceClients, named in full: this call yields
        /// QueueEmailWithReportResult and SendSalesOrderReportByEmail yields SendEmailResult.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Communication.Web.ServiceClients.QueueEmailWithReportResult> QueueSalesOrderReportByEmail(QueueSalesOrderReportByEmailCommand command);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> ReopenSalesOrder(ReopenSalesOrderCommand command);

        /// <summary>
        /// There are two repair calls: this one returns a RepairSalesOrderAccountingDataResultCode,
        /// while RepairSalesOrder returns Unit.
        /// </summary>
        [MustUseReturnValue]
        Response<RepairSalesOrderAccountingDataResultCode> RepairSalesOrderAccountingData(RepairSalesOrderAccountingDataCommand command);

        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> RepairSalesOrder(RepairSalesOrderCommand command);

        /// <summary>
        /// Reserving on stock returns a StockAllocationResult, a type named for allocation rather
        /// than for the sales order.
        /// </summary>
        [MustUseReturnValue]
        Response<StockAllocationResult> ReserveSalesOrderOnStock(ReserveSalesOrderOnStockCommand command);

        [MustUseReturnValue]
        Response<ScanSalesOrderItemResult> ScanSalesOrderItem(ScanSalesOrderItemCommand command);

        [MustUseReturnValue]
        Response<Qualara.Communication.Web.ServiceClients.SendEmailResult> SendSalesOrderReportByEmail(SendSalesOrderReportByEmailCommand command);

        [MustUseReturnValue]
        Response<SetSalesOrderReadyResult> SetSalesOrderReady(SetSalesOrderReadyCommand command);

        [MustUseReturnValue]
        Response<StartConvertSalesOrderResultCode> StartConvertSalesOrder(StartConvertSalesOrderCommand command);

        [MustUseReturnValue]
        Response<UpdateSalesOrderResult> UpdateSalesOrder(UpdateSalesOrderCommand command);
    }
}
