using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.TextSubstitution;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Communication.Web.ServiceClients;
using System;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Serves as both the awaitable and the blocking client for the "financial/salesOrder" routes,
    /// so one instance satisfies either interface. Every operation has a pair: the awaitable one
    /// hands back the sender's task unchanged, and the blocking one logs and rethrows.
    /// </summary>
    internal class SalesOrderApiServiceClient : WebClient<ISalesOrderApiServiceAsyncClient>, ISalesOrderApiServiceAsyncClient, ISalesOrderApiServiceClient
    {
		/// <summary>
		/// All transport work goes through the injected sender, and logging goes through the
		/// injected log. This class keeps no state of its own beyond what the base class holds.
		/// </summary>
		public SalesOrderApiServiceClient(WebClientConfiguration config, ILog<SalesOrderApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
        /// <summary>
        /// Gets the service asynchronous client.
        /// </summary>
        public override ISalesOrderApiServiceAsyncClient Service => this;
    
        /// <summary>
        /// Executes the <see cref="AbortConvertSalesOrderAsync(AbortConvertSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<AbortConvertSalesOrderResultCode>> AbortConvertSalesOrderAsync(AbortConvertSalesOrderCommand command)
        {
            // The three trailing strings form the route, and the last one must match the server's
            // operation name exactly. Failures are not caught here, so the caller sees them
            // without a warning being logged.
            var send = _httpSender.PostAsync<Response<AbortConvertSalesOrderResultCode>>(
                command, "financial", "salesOrder", "abortConvertSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="AbortConvertSalesOrder(AbortConvertSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<AbortConvertSalesOrderResultCode> AbortConvertSalesOrder(AbortConvertSalesOrderCommand command)
        {
            // The blocking variant is the only place a failure gets logged. The awaitable twin
            // leaves logging to whoever awaits it.
            try
            {
                return _httpSender.Post<Response<AbortConvertSalesOrderResultCode>>(
                    command, "financial", "salesOrder", "abortConvertSalesOrder");
            }
            catch (Exception e)
            {
                // The warning records the full exception text, including the stack and any inner
                // exceptions, rather than just the message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers can still catch the specific type. Writing "throw e" here would reset
                // the trace to this line.
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="AbortSalesOrderAsync(AbortSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<AbortSalesOrderResult>> AbortSalesOrderAsync(AbortSalesOrderCommand command)
        {
            // Unlike the convert operations, which come back as a result code, this abort
            // operation returns a result object.
            var send = _httpSender.PostAsync<Response<AbortSalesOrderResult>>(
                command, "financial", "salesOrder", "abortSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="AbortSalesOrder(AbortSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<AbortSalesOrderResult> AbortSalesOrder(AbortSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AbortSalesOrderResult>>(
                    command, "financial", "salesOrder", "abortSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="AddProductsToSalesOrderAsync(AddProductsToSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<AddProductsToSalesOrderResult>> AddProductsToSalesOrderAsync(AddProductsToSalesOrderCommand command)
        {
            // The plural "addProductsToSalesOrder" route is separate from the singular
            // "addProductToSalesOrder" one below, so the two must not be merged by route name.
            var send = _httpSender.PostAsync<Response<AddProductsToSalesOrderResult>>(
                command, "financial", "salesOrder", "addProductsToSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="AddProductsToSalesOrder(AddProductsToSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<AddProductsToSalesOrderResult> AddProductsToSalesOrder(AddProductsToSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AddProductsToSalesOrderResult>>(
                    command, "financial", "salesOrder", "addProductsToSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="AddProductToSalesOrderAsync(AddProductToSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<AddProductToSalesOrderResult>> AddProductToSalesOrderAsync(AddProductToSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<AddProductToSalesOrderResult>>(
                command, "financial", "salesOrder", "addProductToSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="AddProductToSalesOrder(AddProductToSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<AddProductToSalesOrderResult> AddProductToSalesOrder(AddProductToSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AddProductToSalesOrderResult>>(
                    command, "financial", "salesOrder", "addProductToSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CaptureSalesOrderPaymentAsync(CaptureSalesOrderPaymentCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CaptureSalesOrderPaymentResult>> CaptureSalesOrderPaymentAsync(CaptureSalesOrderPaymentCommand command)
        {
            // "captureSalesOrderPayment" is a different route from "markSalesOrderPaymentCaptured"
            // further down, and each has its own result type.
            var send = _httpSender.PostAsync<Response<CaptureSalesOrderPaymentResult>>(
                command, "financial", "salesOrder", "captureSalesOrderPayment");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CaptureSalesOrderPayment(CaptureSalesOrderPaymentCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CaptureSalesOrderPaymentResult> CaptureSalesOrderPayment(CaptureSalesOrderPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CaptureSalesOrderPaymentResult>>(
                    command, "financial", "salesOrder", "captureSalesOrderPayment");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CheckSalesOrderCustomerSubscriptionsExistenceAsync(CheckSalesOrderCustomerSubscriptionsExistenceRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<SalesOrderCustomerSubscriptionsExistence>> CheckSalesOrderCustomerSubscriptionsExistenceAsync(CheckSalesOrderCustomerSubscriptionsExistenceRequest request)
        {
            // This operation takes a request rather than a command, yet it still travels as a POST
            // like every other operation in this client.
            var send = _httpSender.PostAsync<Response<SalesOrderCustomerSubscriptionsExistence>>(
                request, "financial", "salesOrder", "checkSalesOrderCustomerSubscriptionsExistence");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CheckSalesOrderCustomerSubscriptionsExistence(CheckSalesOrderCustomerSubscriptionsExistenceRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<SalesOrderCustomerSubscriptionsExistence> CheckSalesOrderCustomerSubscriptionsExistence(CheckSalesOrderCustomerSubscriptionsExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrderCustomerSubscriptionsExistence>>(
                    request, "financial", "salesOrder", "checkSalesOrderCustomerSubscriptionsExistence");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CheckSalesOrderInstanceRentalsExistenceAsync(CheckSalesOrderInstanceRentalsExistenceRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<SalesOrderInstanceRentalsExistence>> CheckSalesOrderInstanceRentalsExistenceAsync(CheckSalesOrderInstanceRentalsExistenceRequest request)
        {
            var send = _httpSender.PostAsync<Response<SalesOrderInstanceRentalsExistence>>(
                request, "financial", "salesOrder", "checkSalesOrderInstanceRentalsExistence");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CheckSalesOrderInstanceRentalsExistence(CheckSalesOrderInstanceRentalsExistenceRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<SalesOrderInstanceRentalsExistence> CheckSalesOrderInstanceRentalsExistence(CheckSalesOrderInstanceRentalsExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrderInstanceRentalsExistence>>(
                    request, "financial", "salesOrder", "checkSalesOrderInstanceRentalsExistence");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CheckSalesOrderItemsMissInstancesAsync(CheckSalesOrderItemsMissInstancesRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CheckSalesOrderItemsMissInstancesResult>> CheckSalesOrderItemsMissInstancesAsync(CheckSalesOrderItemsMissInstancesRequest request)
        {
            var send = _httpSender.PostAsync<Response<CheckSalesOrderItemsMissInstancesResult>>(
                request, "financial", "salesOrder", "checkSalesOrderItemsMissInstances");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CheckSalesOrderItemsMissInstances(CheckSalesOrderItemsMissInstancesRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CheckSalesOrderItemsMissInstancesResult> CheckSalesOrderItemsMissInstances(CheckSalesOrderItemsMissInstancesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckSalesOrderItemsMissInstancesResult>>(
                    request, "financial", "salesOrder", "checkSalesOrderItemsMissInstances");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CompleteConvertSalesOrderAsync(CompleteConvertSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CompleteConvertSalesOrderResultCode>> CompleteConvertSalesOrderAsync(CompleteConvertSalesOrderCommand command)
        {
            // This completes the convert flow that "startConvertSalesOrder" begins and
            // "abortConvertSalesOrder" cancels. All three return a result code rather than a
            // result object.
            var send = _httpSender.PostAsync<Response<CompleteConvertSalesOrderResultCode>>(
                command, "financial", "salesOrder", "completeConvertSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CompleteConvertSalesOrder(CompleteConvertSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CompleteConvertSalesOrderResultCode> CompleteConvertSalesOrder(CompleteConvertSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CompleteConvertSalesOrderResultCode>>(
                    command, "financial", "salesOrder", "completeConvertSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CompleteSalesOrderAsync(CompleteSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CompleteSalesOrderFlowResult>> CompleteSalesOrderAsync(CompleteSalesOrderCommand command)
        {
            // The command is named CompleteSalesOrder, but the response type is a flow result.
            // This route differs from "markSalesOrderCompleted".
            var send = _httpSender.PostAsync<Response<CompleteSalesOrderFlowResult>>(
                command, "financial", "salesOrder", "completeSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CompleteSalesOrder(CompleteSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CompleteSalesOrderFlowResult> CompleteSalesOrder(CompleteSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CompleteSalesOrderFlowResult>>(
                    command, "financial", "salesOrder", "completeSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CopySalesOrderAsync(CopySalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CopySalesOrderResult>> CopySalesOrderAsync(CopySalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<CopySalesOrderResult>>(
                command, "financial", "salesOrder", "copySalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CopySalesOrder(CopySalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CopySalesOrderResult> CopySalesOrder(CopySalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CopySalesOrderResult>>(
                    command, "financial", "salesOrder", "copySalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CreateInvoiceBasedOnSalesOrderAsync(CreateInvoiceBasedOnSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CreateInvoiceBasedOnSalesOrderResult>> CreateInvoiceBasedOnSalesOrderAsync(CreateInvoiceBasedOnSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<CreateInvoiceBasedOnSalesOrderResult>>(
                command, "financial", "salesOrder", "createInvoiceBasedOnSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CreateInvoiceBasedOnSalesOrder(CreateInvoiceBasedOnSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CreateInvoiceBasedOnSalesOrderResult> CreateInvoiceBasedOnSalesOrder(CreateInvoiceBasedOnSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateInvoiceBasedOnSalesOrderResult>>(
                    command, "financial", "salesOrder", "createInvoiceBasedOnSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CreateSalesOrderAsync(CreateSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<CreateSalesOrderResult>> CreateSalesOrderAsync(CreateSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<CreateSalesOrderResult>>(
                command, "financial", "salesOrder", "createSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CreateSalesOrder(CreateSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<CreateSalesOrderResult> CreateSalesOrder(CreateSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateSalesOrderResult>>(
                    command, "financial", "salesOrder", "createSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="CreateSalesOrderMainTaskAsync(CreateSalesOrderMainTaskCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<SalesOrderMainTaskCreationResult>> CreateSalesOrderMainTaskAsync(CreateSalesOrderMainTaskCommand command)
        {
            var send = _httpSender.PostAsync<Response<SalesOrderMainTaskCreationResult>>(
                command, "financial", "salesOrder", "createSalesOrderMainTask");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="CreateSalesOrderMainTask(CreateSalesOrderMainTaskCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<SalesOrderMainTaskCreationResult> CreateSalesOrderMainTask(CreateSalesOrderMainTaskCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrderMainTaskCreationResult>>(
                    command, "financial", "salesOrder", "createSalesOrderMainTask");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="DiscardSalesOrderAsync(DiscardSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<DiscardSalesOrderResult>> DiscardSalesOrderAsync(DiscardSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<DiscardSalesOrderResult>>(
                command, "financial", "salesOrder", "discardSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="DiscardSalesOrder(DiscardSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<DiscardSalesOrderResult> DiscardSalesOrder(DiscardSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DiscardSalesOrderResult>>(
                    command, "financial", "salesOrder", "discardSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetInstancesSalesOrderReservationStatusAsync(GetInstancesSalesOrderReservationStatusRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<ProductInstanceSalesOrderReservationStatus>>> GetInstancesSalesOrderReservationStatusAsync(GetInstancesSalesOrderReservationStatusRequest request)
        {
            // The payload is a bare list with no GetResult wrapper, so callers read the items
            // straight from the response.
            var send = _httpSender.PostAsync<Response<IList<ProductInstanceSalesOrderReservationStatus>>>(
                request, "financial", "salesOrder", "getInstancesSalesOrderReservationStatus");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetInstancesSalesOrderReservationStatus(GetInstancesSalesOrderReservationStatusRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<ProductInstanceSalesOrderReservationStatus>> GetInstancesSalesOrderReservationStatus(GetInstancesSalesOrderReservationStatusRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductInstanceSalesOrderReservationStatus>>>(
                    request, "financial", "salesOrder", "getInstancesSalesOrderReservationStatus");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetInvoiceActionsStateAsync(GetInvoiceActionsStateRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<InvoiceActionsStateResult>> GetInvoiceActionsStateAsync(GetInvoiceActionsStateRequest request)
        {
            var send = _httpSender.PostAsync<Response<InvoiceActionsStateResult>>(
                request, "financial", "salesOrder", "getInvoiceActionsState");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetInvoiceActionsState(GetInvoiceActionsStateRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<InvoiceActionsStateResult> GetInvoiceActionsState(GetInvoiceActionsStateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<InvoiceActionsStateResult>>(
                    request, "financial", "salesOrder", "getInvoiceActionsState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetNotInvoicedSalesOrdersAsync(GetNotInvoicedSalesOrdersRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<SalesOrder>>> GetNotInvoicedSalesOrdersAsync(GetNotInvoicedSalesOrdersRequest request)
        {
            var send = _httpSender.PostAsync<Response<IList<SalesOrder>>>(
                request, "financial", "salesOrder", "getNotInvoicedSalesOrders");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetNotInvoicedSalesOrders(GetNotInvoicedSalesOrdersRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<SalesOrder>> GetNotInvoicedSalesOrders(GetNotInvoicedSalesOrdersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SalesOrder>>>(
                    request, "financial", "salesOrder", "getNotInvoicedSalesOrders");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetParsedSalesOrderMessageAsync(GetParsedSalesOrderMessageRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetResult<ParsedSalesOrderMessage>>> GetParsedSalesOrderMessageAsync(GetParsedSalesOrderMessageRequest request)
        {
            // GetResult wraps the single item that comes back. The same wrapper is used by the
            // other single-item lookups, such as getSalesOrder.
            var send = _httpSender.PostAsync<Response<GetResult<ParsedSalesOrderMessage>>>(
                request, "financial", "salesOrder", "getParsedSalesOrderMessage");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetParsedSalesOrderMessage(GetParsedSalesOrderMessageRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetResult<ParsedSalesOrderMessage>> GetParsedSalesOrderMessage(GetParsedSalesOrderMessageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ParsedSalesOrderMessage>>>(
                    request, "financial", "salesOrder", "getParsedSalesOrderMessage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetParsedSalesOrderNotesWithTransientFieldsAsync(GetParsedSalesOrderNotesWithTransientFieldsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetResult<SalesOrderNotes>>> GetParsedSalesOrderNotesWithTransientFieldsAsync(GetParsedSalesOrderNotesWithTransientFieldsRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetResult<SalesOrderNotes>>>(
                request, "financial", "salesOrder", "getParsedSalesOrderNotesWithTransientFields");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetParsedSalesOrderNotesWithTransientFields(GetParsedSalesOrderNotesWithTransientFieldsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetResult<SalesOrderNotes>> GetParsedSalesOrderNotesWithTransientFields(GetParsedSalesOrderNotesWithTransientFieldsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrderNotes>>>(
                    request, "financial", "salesOrder", "getParsedSalesOrderNotesWithTransientFields");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderAsync(GetSalesOrderRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetResult<SalesOrder>>> GetSalesOrderAsync(GetSalesOrderRequest request)
        {
            // Three lookups share the response type GetResult<SalesOrder>: this one,
            // "getSalesOrderByIdentifier" and "getSalesOrderByNumericIdentifier". Only the request
            // type and the route tell them apart.
            var send = _httpSender.PostAsync<Response<GetResult<SalesOrder>>>(
                request, "financial", "salesOrder", "getSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrder(GetSalesOrderRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetResult<SalesOrder>> GetSalesOrder(GetSalesOrderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrder>>>(
                    request, "financial", "salesOrder", "getSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderAuditLogsAsync(GetSalesOrderAuditLogsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetAuditLogPageResult>> GetSalesOrderAuditLogsAsync(GetSalesOrderAuditLogsRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(
                request, "financial", "salesOrder", "getSalesOrderAuditLogs");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderAuditLogs(GetSalesOrderAuditLogsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetAuditLogPageResult> GetSalesOrderAuditLogs(GetSalesOrderAuditLogsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(
                    request, "financial", "salesOrder", "getSalesOrderAuditLogs");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderByIdentifierAsync(GetSalesOrderByIdentifierRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetResult<SalesOrder>>> GetSalesOrderByIdentifierAsync(GetSalesOrderByIdentifierRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetResult<SalesOrder>>>(
                request, "financial", "salesOrder", "getSalesOrderByIdentifier");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderByIdentifier(GetSalesOrderByIdentifierRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetResult<SalesOrder>> GetSalesOrderByIdentifier(GetSalesOrderByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrder>>>(
                    request, "financial", "salesOrder", "getSalesOrderByIdentifier");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderByNumericIdentifierAsync(GetSalesOrderByNumericIdentifierRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetResult<SalesOrder>>> GetSalesOrderByNumericIdentifierAsync(GetSalesOrderByNumericIdentifierRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetResult<SalesOrder>>>(
                request, "financial", "salesOrder", "getSalesOrderByNumericIdentifier");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderByNumericIdentifier(GetSalesOrderByNumericIdentifierRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetResult<SalesOrder>> GetSalesOrderByNumericIdentifier(GetSalesOrderByNumericIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrder>>>(
                    request, "financial", "salesOrder", "getSalesOrderByNumericIdentifier");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderCommunicationInfoAsync(GetSalesOrderCommunicationInfoRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetResult<SalesOrderCommunicationInfo>>> GetSalesOrderCommunicationInfoAsync(GetSalesOrderCommunicationInfoRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetResult<SalesOrderCommunicationInfo>>>(
                request, "financial", "salesOrder", "getSalesOrderCommunicationInfo");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderCommunicationInfo(GetSalesOrderCommunicationInfoRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetResult<SalesOrderCommunicationInfo>> GetSalesOrderCommunicationInfo(GetSalesOrderCommunicationInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SalesOrderCommunicationInfo>>>(
                    request, "financial", "salesOrder", "getSalesOrderCommunicationInfo");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderCustomerSubscriptionsAsync(GetSalesOrderCustomerSubscriptionsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetListResult<SalesOrderCustomerSubscriptionReference>>> GetSalesOrderCustomerSubscriptionsAsync(GetSalesOrderCustomerSubscriptionsRequest request)
        {
            // The list here comes wrapped in GetListResult, whereas other list operations return a
            // bare IList.
            var send = _httpSender.PostAsync<Response<GetListResult<SalesOrderCustomerSubscriptionReference>>>(
                request, "financial", "salesOrder", "getSalesOrderCustomerSubscriptions");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderCustomerSubscriptions(GetSalesOrderCustomerSubscriptionsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetListResult<SalesOrderCustomerSubscriptionReference>> GetSalesOrderCustomerSubscriptions(GetSalesOrderCustomerSubscriptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<SalesOrderCustomerSubscriptionReference>>>(
                    request, "financial", "salesOrder", "getSalesOrderCustomerSubscriptions");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderIdentifiersAsync(GetSalesOrderIdentifiersRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<KeyedResult<int, string>>>> GetSalesOrderIdentifiersAsync(GetSalesOrderIdentifiersRequest request)
        {
            // Each entry pairs an int key with a string value through KeyedResult.
            var send = _httpSender.PostAsync<Response<IList<KeyedResult<int, string>>>>(
                request, "financial", "salesOrder", "getSalesOrderIdentifiers");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderIdentifiers(GetSalesOrderIdentifiersRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<KeyedResult<int, string>>> GetSalesOrderIdentifiers(GetSalesOrderIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, string>>>>(
                    request, "financial", "salesOrder", "getSalesOrderIdentifiers");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderInstanceRentalsAsync(GetSalesOrderInstanceRentalsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetListResult<SalesOrderProductInstanceRental>>> GetSalesOrderInstanceRentalsAsync(GetSalesOrderInstanceRentalsRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetListResult<SalesOrderProductInstanceRental>>>(
                request, "financial", "salesOrder", "getSalesOrderInstanceRentals");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderInstanceRentals(GetSalesOrderInstanceRentalsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetListResult<SalesOrderProductInstanceRental>> GetSalesOrderInstanceRentals(GetSalesOrderInstanceRentalsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<SalesOrderProductInstanceRental>>>(
                    request, "financial", "salesOrder", "getSalesOrderInstanceRentals");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderInstancesEligibleToBeMarkedServicedAsync(GetSalesOrderInstancesEligibleToBeMarkedServicedRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<InstancesEligibleToBeMarkedServiced>> GetSalesOrderInstancesEligibleToBeMarkedServicedAsync(GetSalesOrderInstancesEligibleToBeMarkedServicedRequest request)
        {
            var send = _httpSender.PostAsync<Response<InstancesEligibleToBeMarkedServiced>>(
                request, "financial", "salesOrder", "getSalesOrderInstancesEligibleToBeMarkedServiced");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderInstancesEligibleToBeMarkedServiced(GetSalesOrderInstancesEligibleToBeMarkedServicedRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<InstancesEligibleToBeMarkedServiced> GetSalesOrderInstancesEligibleToBeMarkedServiced(GetSalesOrderInstancesEligibleToBeMarkedServicedRequest request)
        {
            try
            {
                return _httpSender.Post<Response<InstancesEligibleToBeMarkedServiced>>(
                    request, "financial", "salesOrder", "getSalesOrderInstancesEligibleToBeMarkedServiced");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderItemStockLocationAsync(GetSalesOrderItemStockLocationRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<StockLocation>> GetSalesOrderItemStockLocationAsync(GetSalesOrderItemStockLocationRequest request)
        {
            var send = _httpSender.PostAsync<Response<StockLocation>>(
                request, "financial", "salesOrder", "getSalesOrderItemStockLocation");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderItemStockLocation(GetSalesOrderItemStockLocationRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<StockLocation> GetSalesOrderItemStockLocation(GetSalesOrderItemStockLocationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<StockLocation>>(
                    request, "financial", "salesOrder", "getSalesOrderItemStockLocation");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderPlaceholdersAsync(GetSalesOrderPlaceholdersRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<Placeholder>>> GetSalesOrderPlaceholdersAsync(GetSalesOrderPlaceholdersRequest request)
        {
            var send = _httpSender.PostAsync<Response<IList<Placeholder>>>(
                request, "financial", "salesOrder", "getSalesOrderPlaceholders");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderPlaceholders(GetSalesOrderPlaceholdersRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<Placeholder>> GetSalesOrderPlaceholders(GetSalesOrderPlaceholdersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Placeholder>>>(
                    request, "financial", "salesOrder", "getSalesOrderPlaceholders");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderReportEmailFormAsync(GetSalesOrderReportEmailFormRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<FinancialReportEmailForm>> GetSalesOrderReportEmailFormAsync(GetSalesOrderReportEmailFormRequest request)
        {
            var send = _httpSender.PostAsync<Response<FinancialReportEmailForm>>(
                request, "financial", "salesOrder", "getSalesOrderReportEmailForm");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderReportEmailForm(GetSalesOrderReportEmailFormRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<FinancialReportEmailForm> GetSalesOrderReportEmailForm(GetSalesOrderReportEmailFormRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialReportEmailForm>>(
                    request, "financial", "salesOrder", "getSalesOrderReportEmailForm");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderReportEmailFormsAsync(GetSalesOrderReportEmailFormsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<ReportEmailForms>> GetSalesOrderReportEmailFormsAsync(GetSalesOrderReportEmailFormsRequest request)
        {
            var send = _httpSender.PostAsync<Response<ReportEmailForms>>(
                request, "financial", "salesOrder", "getSalesOrderReportEmailForms");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrderReportEmailForms(GetSalesOrderReportEmailFormsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<ReportEmailForms> GetSalesOrderReportEmailForms(GetSalesOrderReportEmailFormsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ReportEmailForms>>(
                    request, "financial", "salesOrder", "getSalesOrderReportEmailForms");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersByIdsAsync(GetSalesOrdersByIdsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<KeyedResult<int, SalesOrder>>>> GetSalesOrdersByIdsAsync(GetSalesOrdersByIdsRequest request)
        {
            // Results come keyed by int, so each returned order can be matched back to a key the
            // caller asked for.
            var send = _httpSender.PostAsync<Response<IList<KeyedResult<int, SalesOrder>>>>(
                request, "financial", "salesOrder", "getSalesOrdersByIds");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersByIds(GetSalesOrdersByIdsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<KeyedResult<int, SalesOrder>>> GetSalesOrdersByIds(GetSalesOrdersByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, SalesOrder>>>>(
                    request, "financial", "salesOrder", "getSalesOrdersByIds");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersByParentAsync(GetSalesOrdersByParentRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<SalesOrder>>> GetSalesOrdersByParentAsync(GetSalesOrdersByParentRequest request)
        {
            var send = _httpSender.PostAsync<Response<IList<SalesOrder>>>(
                request, "financial", "salesOrder", "getSalesOrdersByParent");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersByParent(GetSalesOrdersByParentRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<SalesOrder>> GetSalesOrdersByParent(GetSalesOrdersByParentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SalesOrder>>>(
                    request, "financial", "salesOrder", "getSalesOrdersByParent");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersChildrenInfoAsync(GetSalesOrdersChildrenInfoRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<IList<KeyedResult<int, ChildSalesOrderInfo>>>> GetSalesOrdersChildrenInfoAsync(GetSalesOrdersChildrenInfoRequest request)
        {
            var send = _httpSender.PostAsync<Response<IList<KeyedResult<int, ChildSalesOrderInfo>>>>(
                request, "financial", "salesOrder", "getSalesOrdersChildrenInfo");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersChildrenInfo(GetSalesOrdersChildrenInfoRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<IList<KeyedResult<int, ChildSalesOrderInfo>>> GetSalesOrdersChildrenInfo(GetSalesOrdersChildrenInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, ChildSalesOrderInfo>>>>(
                    request, "financial", "salesOrder", "getSalesOrdersChildrenInfo");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersPageAsync(GetSalesOrdersPageRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<GetSalesOrdersPageResult>> GetSalesOrdersPageAsync(GetSalesOrdersPageRequest request)
        {
            var send = _httpSender.PostAsync<Response<GetSalesOrdersPageResult>>(
                request, "financial", "salesOrder", "getSalesOrdersPage");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersPage(GetSalesOrdersPageRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<GetSalesOrdersPageResult> GetSalesOrdersPage(GetSalesOrdersPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSalesOrdersPageResult>>(
                    request, "financial", "salesOrder", "getSalesOrdersPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersReadinessStatisticsAsync(GetSalesOrdersReadinessStatisticsRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<SalesOrdersReadinessStatistics>> GetSalesOrdersReadinessStatisticsAsync(GetSalesOrdersReadinessStatisticsRequest request)
        {
            var send = _httpSender.PostAsync<Response<SalesOrdersReadinessStatistics>>(
                request, "financial", "salesOrder", "getSalesOrdersReadinessStatistics");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="GetSalesOrdersReadinessStatistics(GetSalesOrdersReadinessStatisticsRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<SalesOrdersReadinessStatistics> GetSalesOrdersReadinessStatistics(GetSalesOrdersReadinessStatisticsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrdersReadinessStatistics>>(
                    request, "financial", "salesOrder", "getSalesOrdersReadinessStatistics");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="LookupSalesOrdersAsync(LookupSalesOrdersRequest)" /> operation asynchronously.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<List<SalesOrder>>> LookupSalesOrdersAsync(LookupSalesOrdersRequest request)
        {
            // This is the only operation in the client typed as a concrete List rather than IList.
            // Callers that depend on that type would need changes if it were switched.
            var send = _httpSender.PostAsync<Response<List<SalesOrder>>>(
                request, "financial", "salesOrder", "lookupSalesOrders");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="LookupSalesOrders(LookupSalesOrdersRequest)" /> operation.
        /// </summary>
        /// <param name="request">The request to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<List<SalesOrder>> LookupSalesOrders(LookupSalesOrdersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SalesOrder>>>(
                    request, "financial", "salesOrder", "lookupSalesOrders");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderCompletedAsync(MarkSalesOrderCompletedCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<MarkSalesOrderCompletedResult>> MarkSalesOrderCompletedAsync(MarkSalesOrderCompletedCommand command)
        {
            var send = _httpSender.PostAsync<Response<MarkSalesOrderCompletedResult>>(
                command, "financial", "salesOrder", "markSalesOrderCompleted");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderCompleted(MarkSalesOrderCompletedCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<MarkSalesOrderCompletedResult> MarkSalesOrderCompleted(MarkSalesOrderCompletedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkSalesOrderCompletedResult>>(
                    command, "financial", "salesOrder", "markSalesOrderCompleted");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderPaymentCapturedAsync(MarkSalesOrderPaymentCapturedCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<MarkSalesOrderPaymentCapturedResult>> MarkSalesOrderPaymentCapturedAsync(MarkSalesOrderPaymentCapturedCommand command)
        {
            var send = _httpSender.PostAsync<Response<MarkSalesOrderPaymentCapturedResult>>(
                command, "financial", "salesOrder", "markSalesOrderPaymentCaptured");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderPaymentCaptured(MarkSalesOrderPaymentCapturedCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<MarkSalesOrderPaymentCapturedResult> MarkSalesOrderPaymentCaptured(MarkSalesOrderPaymentCapturedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkSalesOrderPaymentCapturedResult>>(
                    command, "financial", "salesOrder", "markSalesOrderPaymentCaptured");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderSupportBulkInvoicingAsync(MarkSalesOrderSupportBulkInvoicingCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<Unit>> MarkSalesOrderSupportBulkInvoicingAsync(MarkSalesOrderSupportBulkInvoicingCommand command)
        {
            // Unit means the response carries no payload. A caller checks only the response itself
            // for the outcome.
            var send = _httpSender.PostAsync<Response<Unit>>(
                command, "financial", "salesOrder", "markSalesOrderSupportBulkInvoicing");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderSupportBulkInvoicing(MarkSalesOrderSupportBulkInvoicingCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<Unit> MarkSalesOrderSupportBulkInvoicing(MarkSalesOrderSupportBulkInvoicingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command, "financial", "salesOrder", "markSalesOrderSupportBulkInvoicing");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrdersWorkDoneAsync(MarkSalesOrdersWorkDoneCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<MarkSalesOrdersWorkDoneResult>> MarkSalesOrdersWorkDoneAsync(MarkSalesOrdersWorkDoneCommand command)
        {
            // The plural "markSalesOrdersWorkDone" returns a result object, while the singular
            // "markSalesOrderWorkDone" below returns Unit.
            var send = _httpSender.PostAsync<Response<MarkSalesOrdersWorkDoneResult>>(
                command, "financial", "salesOrder", "markSalesOrdersWorkDone");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrdersWorkDone(MarkSalesOrdersWorkDoneCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<MarkSalesOrdersWorkDoneResult> MarkSalesOrdersWorkDone(MarkSalesOrdersWorkDoneCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkSalesOrdersWorkDoneResult>>(
                    command, "financial", "salesOrder", "markSalesOrdersWorkDone");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderWorkDoneAsync(MarkSalesOrderWorkDoneCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<Unit>> MarkSalesOrderWorkDoneAsync(MarkSalesOrderWorkDoneCommand command)
        {
            var send = _httpSender.PostAsync<Response<Unit>>(
                command, "financial", "salesOrder", "markSalesOrderWorkDone");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="MarkSalesOrderWorkDone(MarkSalesOrderWorkDoneCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<Unit> MarkSalesOrderWorkDone(MarkSalesOrderWorkDoneCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command, "financial", "salesOrder", "markSalesOrderWorkDone");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="MoveToDraftAsync(MoveToDraftCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<Unit>> MoveToDraftAsync(MoveToDraftCommand command)
        {
            var send = _httpSender.PostAsync<Response<Unit>>(
                command, "financial", "salesOrder", "moveToDraft");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="MoveToDraft(MoveToDraftCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<Unit> MoveToDraft(MoveToDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command, "financial", "salesOrder", "moveToDraft");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="QueueSalesOrderReportByEmailAsync(QueueSalesOrderReportByEmailCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<QueueEmailWithReportResult>> QueueSalesOrderReportByEmailAsync(QueueSalesOrderReportByEmailCommand command)
        {
            // "queueSalesOrderReportByEmail" and "sendSalesOrderReportByEmail" are separate routes
            // with different result types: a queue result here and a send result there.
            var send = _httpSender.PostAsync<Response<QueueEmailWithReportResult>>(
                command, "financial", "salesOrder", "queueSalesOrderReportByEmail");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="QueueSalesOrderReportByEmail(QueueSalesOrderReportByEmailCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<QueueEmailWithReportResult> QueueSalesOrderReportByEmail(QueueSalesOrderReportByEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Response<QueueEmailWithReportResult>>(
                    command, "financial", "salesOrder", "queueSalesOrderReportByEmail");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="ReopenSalesOrderAsync(ReopenSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<Unit>> ReopenSalesOrderAsync(ReopenSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<Unit>>(
                command, "financial", "salesOrder", "reopenSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="ReopenSalesOrder(ReopenSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<Unit> ReopenSalesOrder(ReopenSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command, "financial", "salesOrder", "reopenSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="RepairSalesOrderAccountingDataAsync(RepairSalesOrderAccountingDataCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<RepairSalesOrderAccountingDataResultCode>> RepairSalesOrderAccountingDataAsync(RepairSalesOrderAccountingDataCommand command)
        {
            // This route returns a result code, whereas "repairSalesOrder" below returns Unit.
            var send = _httpSender.PostAsync<Response<RepairSalesOrderAccountingDataResultCode>>(
                command, "financial", "salesOrder", "repairSalesOrderAccountingData");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="RepairSalesOrderAccountingData(RepairSalesOrderAccountingDataCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<RepairSalesOrderAccountingDataResultCode> RepairSalesOrderAccountingData(RepairSalesOrderAccountingDataCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RepairSalesOrderAccountingDataResultCode>>(
                    command, "financial", "salesOrder", "repairSalesOrderAccountingData");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="RepairSalesOrderAsync(RepairSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<Unit>> RepairSalesOrderAsync(RepairSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<Unit>>(
                command, "financial", "salesOrder", "repairSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="RepairSalesOrder(RepairSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<Unit> RepairSalesOrder(RepairSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command, "financial", "salesOrder", "repairSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="ReserveSalesOrderOnStockAsync(ReserveSalesOrderOnStockCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<StockAllocationResult>> ReserveSalesOrderOnStockAsync(ReserveSalesOrderOnStockCommand command)
        {
            var send = _httpSender.PostAsync<Response<StockAllocationResult>>(
                command, "financial", "salesOrder", "reserveSalesOrderOnStock");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="ReserveSalesOrderOnStock(ReserveSalesOrderOnStockCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<StockAllocationResult> ReserveSalesOrderOnStock(ReserveSalesOrderOnStockCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StockAllocationResult>>(
                    command, "financial", "salesOrder", "reserveSalesOrderOnStock");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="ScanSalesOrderItemAsync(ScanSalesOrderItemCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<ScanSalesOrderItemResult>> ScanSalesOrderItemAsync(ScanSalesOrderItemCommand command)
        {
            var send = _httpSender.PostAsync<Response<ScanSalesOrderItemResult>>(
                command, "financial", "salesOrder", "scanSalesOrderItem");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="ScanSalesOrderItem(ScanSalesOrderItemCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<ScanSalesOrderItemResult> ScanSalesOrderItem(ScanSalesOrderItemCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ScanSalesOrderItemResult>>(
                    command, "financial", "salesOrder", "scanSalesOrderItem");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="SendSalesOrderReportByEmailAsync(SendSalesOrderReportByEmailCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<SendEmailResult>> SendSalesOrderReportByEmailAsync(SendSalesOrderReportByEmailCommand command)
        {
            var send = _httpSender.PostAsync<Response<SendEmailResult>>(
                command, "financial", "salesOrder", "sendSalesOrderReportByEmail");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="SendSalesOrderReportByEmail(SendSalesOrderReportByEmailCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<SendEmailResult> SendSalesOrderReportByEmail(SendSalesOrderReportByEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SendEmailResult>>(
                    command, "financial", "salesOrder", "sendSalesOrderReportByEmail");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="SetSalesOrderReadyAsync(SetSalesOrderReadyCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<SetSalesOrderReadyResult>> SetSalesOrderReadyAsync(SetSalesOrderReadyCommand command)
        {
            var send = _httpSender.PostAsync<Response<SetSalesOrderReadyResult>>(
                command, "financial", "salesOrder", "setSalesOrderReady");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="SetSalesOrderReady(SetSalesOrderReadyCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<SetSalesOrderReadyResult> SetSalesOrderReady(SetSalesOrderReadyCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SetSalesOrderReadyResult>>(
                    command, "financial", "salesOrder", "setSalesOrderReady");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="StartConvertSalesOrderAsync(StartConvertSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<StartConvertSalesOrderResultCode>> StartConvertSalesOrderAsync(StartConvertSalesOrderCommand command)
        {
            // This starts the convert flow, which is later finished by "completeConvertSalesOrder"
            // or cancelled by "abortConvertSalesOrder".
            var send = _httpSender.PostAsync<Response<StartConvertSalesOrderResultCode>>(
                command, "financial", "salesOrder", "startConvertSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="StartConvertSalesOrder(StartConvertSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<StartConvertSalesOrderResultCode> StartConvertSalesOrder(StartConvertSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StartConvertSalesOrderResultCode>>(
                    command, "financial", "salesOrder", "startConvertSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Executes the <see cref="UpdateSalesOrderAsync(UpdateSalesOrderCommand)" /> operation asynchronously.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Task<Response<UpdateSalesOrderResult>> UpdateSalesOrderAsync(UpdateSalesOrderCommand command)
        {
            var send = _httpSender.PostAsync<Response<UpdateSalesOrderResult>>(
                command, "financial", "salesOrder", "updateSalesOrder");
            send.ConfigureAwait(false);
            return send;
        }

        /// <summary>
        /// Executes the <see cref="UpdateSalesOrder(UpdateSalesOrderCommand)" /> operation.
        /// </summary>
        /// <param name="command">The command to pass to the operation.</param>
        /// <returns>
        /// That returns the service operation response.
        /// </returns>
        public Response<UpdateSalesOrderResult> UpdateSalesOrder(UpdateSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateSalesOrderResult>>(
                    command, "financial", "salesOrder", "updateSalesOrder");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
