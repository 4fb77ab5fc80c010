/*
 * Sends the query for sales order actor updated requisitions to the financial service, in an
 * awaitable form and a blocking form. Both forms POST the same request object to the injected
 * sender with the same three strings, so they reach the same operation. They differ only in how
 * the caller waits and in the warning that the blocking form logs before it rethrows a failure.
 * The instance acts as its own async service through Service.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class SalesOrderActorUpdatedRequisitionApiServiceClient :
        WebClient<ISalesOrderActorUpdatedRequisitionApiServiceAsyncClient>,
        ISalesOrderActorUpdatedRequisitionApiServiceAsyncClient,
        ISalesOrderActorUpdatedRequisitionApiServiceClient
    {
        public SalesOrderActorUpdatedRequisitionApiServiceClient(WebClientConfiguration config, ILog<SalesOrderActorUpdatedRequisitionApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes the base WebClient hand out this same object as the async client
        /// interface.
        /// </summary>
        public override ISalesOrderActorUpdatedRequisitionApiServiceAsyncClient Service => this;

        public Task<Response<GetListResult<SalesOrderActorUpdatedRequisition>>> GetSalesOrderActorUpdatedRequisitionsAsync(GetSalesOrderActorUpdatedRequisitionsRequest request)
        {
            // The sender's task is returned without being awaited, so a failure surfaces only
            // where the caller awaits it, and nothing is logged here.
            var task = _httpSender.PostAsync<Response<GetListResult<SalesOrderActorUpdatedRequisition>>>(request, "financial", "salesOrderActorUpdatedRequisition", "getSalesOrderActorUpdatedRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<SalesOrderActorUpdatedRequisition>> GetSalesOrderActorUpdatedRequisitions(GetSalesOrderActorUpdatedRequisitionsRequest request)
        {
            try
            {
                // The call blocks until the sender returns the typed Response; only a thrown
                // exception reaches the catch below.
                return _httpSender.Post<Response<GetListResult<SalesOrderActorUpdatedRequisition>>>(request, "financial", "salesOrderActorUpdatedRequisition", "getSalesOrderActorUpdatedRequisitions");
            }
            catch (Exception ex)
            {
                // ex.ToString() logs the exception type, message, stack trace and inner
                // exceptions, not just the message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see where the sender failed.
                throw;
            }
        }
    }
}
