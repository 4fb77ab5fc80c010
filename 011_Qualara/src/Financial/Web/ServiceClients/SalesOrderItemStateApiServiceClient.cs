/*
 * Sends create, delete, get-one, get-many and update operations for sales order item states to a
 * remote endpoint through the injected IHttpSender. Every call is a POST whose path strings are
 * "financial", "salesOrderItemState" and the camel-cased operation name. Each operation comes in
 * two forms. The asynchronous one returns the sender's task directly. The synchronous one calls
 * Post, logs any exception as a warning and rethrows it. The class holds no state of its own and
 * relies on the sender and logger it passes up to the WebClient base.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements the async interface, which is also the WebClient type argument, and the
    /// synchronous interface, so one instance serves either calling style.
    /// </summary>
    internal class SalesOrderItemStateApiServiceClient : WebClient<ISalesOrderItemStateApiServiceAsyncClient>, ISalesOrderItemStateApiServiceAsyncClient,
        ISalesOrderItemStateApiServiceClient
    {
        public SalesOrderItemStateApiServiceClient(WebClientConfiguration config, ILog<SalesOrderItemStateApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the instance itself, so code that reads Service on the base type reaches the
        /// same methods defined here.
        /// </summary>
        public override ISalesOrderItemStateApiServiceAsyncClient Service { get { return this; } }

        public System.Threading.Tasks.Task<Response<CreateResult>> CreateSalesOrderItemStateAsync(CreateSalesOrderItemStateCommand command)
        {

            // Nothing is awaited or caught here, so a failure reaches the caller through the
            // returned task. Unlike the synchronous variant, it is not logged.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesOrderItemState", "createSalesOrderItemState");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateSalesOrderItemState(CreateSalesOrderItemStateCommand command)
        {
            try
            {
                // The command object is handed to Post as is, with the same three strings the
                // async variant uses, so both forms target one operation.
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesOrderItemState", "createSalesOrderItemState");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() records the type, message, stack trace and any inner exceptions.
                // The bare throw then rethrows the original exception with its stack trace intact,
                // so callers still see the real failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> DeleteSalesOrderItemStateAsync(DeleteSalesOrderItemStateCommand command)
        {

            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderItemState", "deleteSalesOrderItemState");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> DeleteSalesOrderItemState(DeleteSalesOrderItemStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderItemState", "deleteSalesOrderItemState");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetResult<SalesOrderItemState>>> GetSalesOrderItemStateAsync(GetSalesOrderItemStateRequest request)
        {

            var task = _httpSender.PostAsync<Response<GetResult<SalesOrderItemState>>>(request, "financial", "salesOrderItemState", "getSalesOrderItemState");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<SalesOrderItemState>> GetSalesOrderItemState(GetSalesOrderItemStateRequest request)
        {
            try
            {
                // A read is also sent with Post, carrying the request object, and the single item
                // comes back wrapped in GetResult inside Response.
                return _httpSender.Post<Response<GetResult<SalesOrderItemState>>>(request, "financial", "salesOrderItemState", "getSalesOrderItemState");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<IList<KeyedResult<int, SalesOrderItemState>>>> GetSalesOrderItemStatesAsync(GetSalesOrderItemStatesRequest request)
        {

            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, SalesOrderItemState>>>>(request, "financial", "salesOrderItemState", "getSalesOrderItemStates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<KeyedResult<int, SalesOrderItemState>>> GetSalesOrderItemStates(GetSalesOrderItemStatesRequest request)
        {
            try
            {
                // The result list pairs each SalesOrderItemState with an int key through
                // KeyedResult.
                return _httpSender.Post<Response<IList<KeyedResult<int, SalesOrderItemState>>>>(request, "financial", "salesOrderItemState", "getSalesOrderItemStates");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> UpdateSalesOrderItemStateAsync(UpdateSalesOrderItemStateCommand command)
        {

            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderItemState", "updateSalesOrderItemState");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateSalesOrderItemState(UpdateSalesOrderItemStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderItemState", "updateSalesOrderItemState");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

    }
}
