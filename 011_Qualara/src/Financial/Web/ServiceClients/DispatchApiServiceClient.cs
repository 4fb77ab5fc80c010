/*
 * Forwards dispatch operations to a remote financial service through an injected HTTP sender, with
 * two methods per operation. Each pair posts the given command or request object to the same
 * three-string route ("financial", "dispatch", operation name) and deserializes the reply into a
 * typed Response. The async method hands back the sender's task directly. The blocking method
 * wraps the call, logs any exception as a warning and rethrows it. Queries such as fetching one
 * dispatch or a page of dispatches are posted the same way as commands.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements the async and the blocking client interfaces on one object, so callers holding
    /// either interface reach the same route strings and the same sender.
    /// </summary>
    internal class DispatchApiServiceClient : WebClient<IDispatchApiServiceAsyncClient>, IDispatchApiServiceAsyncClient, IDispatchApiServiceClient
    {
        /// <summary>
        /// Passes configuration, typed log and sender straight to the base class; the _httpSender
        /// and _log used by every method below are inherited rather than declared here.
        /// </summary>
        public DispatchApiServiceClient(WebClientConfiguration config, ILog<DispatchApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so the base class's Service member exposes the async methods
        /// defined in this class rather than a separate object.
        /// </summary>
        public override IDispatchApiServiceAsyncClient Service => this;

        /// <summary>
        /// Unlike the blocking ApplyDispatch, this method has no try/catch, so a failed post is not
        /// logged here and reaches the caller only through the returned task or a thrown exception.
        /// </summary>
        public Task<Response<ApplyDispatchResult>> ApplyDispatchAsync(ApplyDispatchCommand command)
        {
            var response = _httpSender.PostAsync<Response<ApplyDispatchResult>>(command, "financial", "dispatch", "applyDispatch");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocks until the sender returns; the route strings must stay identical to those in
        /// ApplyDispatchAsync so both variants reach the same operation.
        /// </summary>
        public Response<ApplyDispatchResult> ApplyDispatch(ApplyDispatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ApplyDispatchResult>>(command, "financial", "dispatch", "applyDispatch");
            }
            catch (Exception ex)
            {
                // Logs the full exception text, including any inner exceptions and the stack
                // trace, at warning level before it propagates.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace; writing throw ex instead would
                // reset the trace to this method.
                throw;
            }
        }

        /// <summary>
        /// Returns the service's CreateDispatchResult wrapped in Response; nothing in the reply is
        /// inspected or validated on this side.
        /// </summary>
        public Task<Response<CreateDispatchResult>> CreateDispatchAsync(CreateDispatchCommand command)
        {
            var response = _httpSender.PostAsync<Response<CreateDispatchResult>>(command, "financial", "dispatch", "createDispatch");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same log-and-rethrow pattern as ApplyDispatch, with the createDispatch operation name.
        /// </summary>
        public Response<CreateDispatchResult> CreateDispatch(CreateDispatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateDispatchResult>>(command, "financial", "dispatch", "createDispatch");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Discarding is posted the same way as creation; the reply type is Response&lt;Unit&gt;
        /// rather than a dedicated result class.
        /// </summary>
        public Task<Response<Unit>> DiscardDispatchAsync(DiscardDispatchCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "dispatch", "discardDispatch");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> DiscardDispatch(DiscardDispatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "dispatch", "discardDispatch");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads are also sent with PostAsync, with the request object passed as the payload rather
        /// than as separate parameters.
        /// </summary>
        public Task<Response<GetResult<Dispatch>>> GetDispatchAsync(GetDispatchRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<Dispatch>>>(request, "financial", "dispatch", "getDispatch");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Returns whatever Response&lt;GetResult&lt;Dispatch&gt;&gt; the sender deserializes; any
        /// handling of a missing dispatch is left to the caller inspecting that response.
        /// </summary>
        public Response<GetResult<Dispatch>> GetDispatch(GetDispatchRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Dispatch>>>(request, "financial", "dispatch", "getDispatch");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This method and GetDispatchesBySalesOrderItemIdsAsync share the IList&lt;Dispatch&gt;
        /// result type but post to different operation names, so swapping the strings would
        /// silently call the other query.
        /// </summary>
        public Task<Response<IList<Dispatch>>> GetDispatchesBySalesOrderAsync(GetDispatchesBySalesOrderRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<Dispatch>>>(request, "financial", "dispatch", "getDispatchesBySalesOrder");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IList<Dispatch>> GetDispatchesBySalesOrder(GetDispatchesBySalesOrderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Dispatch>>>(request, "financial", "dispatch", "getDispatchesBySalesOrder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<Dispatch>>> GetDispatchesBySalesOrderItemIdsAsync(GetDispatchesBySalesOrderItemIdsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<Dispatch>>>(request, "financial", "dispatch", "getDispatchesBySalesOrderItemIds");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking twin of the item-ids query; its route string must match the one in the async
        /// version.
        /// </summary>
        public Response<IList<Dispatch>> GetDispatchesBySalesOrderItemIds(GetDispatchesBySalesOrderItemIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Dispatch>>>(request, "financial", "dispatch", "getDispatchesBySalesOrderItemIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The paging result comes back as GetDispatchesPageResult; the paging parameters travel
        /// inside the request object unchanged.
        /// </summary>
        public Task<Response<GetDispatchesPageResult>> GetDispatchesPageAsync(GetDispatchesPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetDispatchesPageResult>>(request, "financial", "dispatch", "getDispatchesPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetDispatchesPageResult> GetDispatchesPage(GetDispatchesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetDispatchesPageResult>>(request, "financial", "dispatch", "getDispatchesPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a result code type rather than a result object; the code arrives inside the
        /// Response wrapper.
        /// </summary>
        public Task<Response<RebookDispatchStockConsumptionResultCode>> RebookDispatchStockConsumptionAsync(RebookDispatchStockConsumptionCommand command)
        {
            var response = _httpSender.PostAsync<Response<RebookDispatchStockConsumptionResultCode>>(command, "financial", "dispatch", "rebookDispatchStockConsumption");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<RebookDispatchStockConsumptionResultCode> RebookDispatchStockConsumption(RebookDispatchStockConsumptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RebookDispatchStockConsumptionResultCode>>(command, "financial", "dispatch", "rebookDispatchStockConsumption");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<RepairDispatchAccountingDataResultCode>> RepairDispatchAccountingDataAsync(RepairDispatchAccountingDataCommand command)
        {
            var response = _httpSender.PostAsync<Response<RepairDispatchAccountingDataResultCode>>(command, "financial", "dispatch", "repairDispatchAccountingData");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// As in the other blocking methods, an exception is logged here and then rethrown, so
        /// callers still need their own handling.
        /// </summary>
        public Response<RepairDispatchAccountingDataResultCode> RepairDispatchAccountingData(RepairDispatchAccountingDataCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RepairDispatchAccountingDataResultCode>>(command, "financial", "dispatch", "repairDispatchAccountingData");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<RetryDispatchAccountingBookingResultCode>> RetryDispatchAccountingBookingAsync(RetryDispatchAccountingBookingCommand command)
        {
            var response = _httpSender.PostAsync<Response<RetryDispatchAccountingBookingResultCode>>(command, "financial", "dispatch", "retryDispatchAccountingBooking");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<RetryDispatchAccountingBookingResultCode> RetryDispatchAccountingBooking(RetryDispatchAccountingBookingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RetryDispatchAccountingBookingResultCode>>(command, "financial", "dispatch", "retryDispatchAccountingBooking");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Apart from the payload type, the updateDispatch operation string is what separates this
        /// call from createDispatch at the sender.
        /// </summary>
        public Task<Response<UpdateDispatchResult>> UpdateDispatchAsync(UpdateDispatchCommand command)
        {
            var response = _httpSender.PostAsync<Response<UpdateDispatchResult>>(command, "financial", "dispatch", "updateDispatch");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<UpdateDispatchResult> UpdateDispatch(UpdateDispatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateDispatchResult>>(command, "financial", "dispatch", "updateDispatch");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
