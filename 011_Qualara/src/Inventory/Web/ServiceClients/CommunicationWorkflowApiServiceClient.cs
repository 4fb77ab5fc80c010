/*
 * Wraps the inventory service's communication-workflow operations as typed client calls. Each call
 * goes to the injected HTTP sender as a POST with the route segments "inventory",
 * "communicationWorkflow" and an operation name. Every operation comes in two forms that share
 * those segments: an async method that returns the sender's task unchanged, and a blocking method
 * that makes the same call inside a try/catch. Only the blocking form logs, writing the exception
 * as a warning and then rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The class acts as its own async client and also implements the blocking interface, so a
    /// single instance serves both call styles.
    /// </summary>
    internal class CommunicationWorkflowApiServiceClient : WebClient<ICommunicationWorkflowApiServiceAsyncClient>, ICommunicationWorkflowApiServiceAsyncClient, ICommunicationWorkflowApiServiceClient
    {
        public CommunicationWorkflowApiServiceClient(WebClientConfiguration config, ILog<CommunicationWorkflowApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so code that reaches the client through the base class's Service
        /// property lands on the async methods defined here.
        /// </summary>
        public override ICommunicationWorkflowApiServiceAsyncClient Service => this;

        /// <summary>
        /// The task is returned without being awaited here. A failed request is therefore not
        /// logged by this class, and it faults only where the caller awaits the task.
        /// </summary>
        public Task<Response<int>> CreateCommunicationWorkflowAsync(CreateCommunicationWorkflowCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "inventory", "communicationWorkflow", "createCommunicationWorkflow");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> CreateCommunicationWorkflow(CreateCommunicationWorkflowCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "communicationWorkflow", "createCommunicationWorkflow");
            }
            catch (Exception ex)
            {
                // ToString captures the exception type, message and stack trace. The bare throw
                // rethrows the original exception with its stack intact, so callers still see the
                // sender's error.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads also go out as POST, with the request object handed to the sender while the route
        /// stays a fixed set of strings.
        /// </summary>
        public Task<Response<GetResult<CommunicationWorkflow>>> GetCommunicationWorkflowAsync(GetCommunicationWorkflowRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<CommunicationWorkflow>>>(request, "inventory", "communicationWorkflow", "getCommunicationWorkflow");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<CommunicationWorkflow>> GetCommunicationWorkflow(GetCommunicationWorkflowRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CommunicationWorkflow>>>(request, "inventory", "communicationWorkflow", "getCommunicationWorkflow");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<CommunicationWorkflowPageResult>> GetCommunicationWorkflowsPageAsync(GetCommunicationWorkflowsPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<CommunicationWorkflowPageResult>>(request, "inventory", "communicationWorkflow", "getCommunicationWorkflowsPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<CommunicationWorkflowPageResult> GetCommunicationWorkflowsPage(GetCommunicationWorkflowsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CommunicationWorkflowPageResult>>(request, "inventory", "communicationWorkflow", "getCommunicationWorkflowsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateCommunicationWorkflowAsync(UpdateCommunicationWorkflowCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "communicationWorkflow", "updateCommunicationWorkflow");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateCommunicationWorkflow(UpdateCommunicationWorkflowCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "communicationWorkflow", "updateCommunicationWorkflow");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
