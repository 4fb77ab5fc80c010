/*
 * Forwards agent-instance operations from the point-of-sale web layer to a remote API through an
 * injected IHttpSender. Each operation comes as a pair: an asynchronous method that hands back the
 * sender's task, and a blocking twin. Both halves of a pair send the same command or request
 * object with the same three route parts: "pos", "agentInstance" and an operation name. If one
 * half is edited without the other, the two will call different endpoints. The blocking methods
 * log any exception as a warning and rethrow it; the asynchronous ones leave failure handling to
 * whoever awaits the task.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using Qualara.Core.Contract.WebClient;
    using Qualara.Core.Contract.Logging;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Streams;
    
    /// <summary>
    /// Derives from WebClient over the async interface and also implements the blocking interface,
    /// so a single instance serves callers of either style.
    /// </summary>
    internal class AgentInstanceApiServiceClient : WebClient<IAgentInstanceApiServiceAsyncClient>, IAgentInstanceApiServiceAsyncClient, IAgentInstanceApiServiceClient
    {
        /// <summary>
        /// Hands configuration, logger and sender to the base class; every method below reaches the
        /// sender and logger only through the inherited _httpSender and _log.
        /// </summary>
        public AgentInstanceApiServiceClient(WebClientConfiguration config, ILog<AgentInstanceApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The base class exposes its async client through Service; returning this means the same
        /// object answers both interfaces and no separate proxy exists.
        /// </summary>
        public override IAgentInstanceApiServiceAsyncClient Service => this;

        public Task<Response<int>> CreateAgentInstanceAsync(CreateAgentInstanceCommand command)
        {
            // Nothing here catches or logs, unlike the blocking twin, so any failure of the send
            // is left to the code that awaits the returned task.
            var callTask = _httpSender.PostAsync<Response<int>>(command, "pos", "agentInstance", "createAgentInstance");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<int> CreateAgentInstance(CreateAgentInstanceCommand command)
        {
            try
            {
                    // Uses the same route parts as CreateAgentInstanceAsync; the int result
                    // arrives wrapped in Response rather than bare.
                    return _httpSender.Post<Response<int>>(command, "pos", "agentInstance", "createAgentInstance");
                }
            catch (System.Exception ex)
            {
                // ex.ToString() records the exception type, message and stack trace in one entry;
                // the bare throw that follows rethrows the same exception with its original stack,
                // so callers see the sender's failure rather than a new one.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteAgentInstanceAsync(DeleteAgentInstanceCommand command)
        {
            var callTask = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "pos", "agentInstance", "deleteAgentInstance");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<DeleteResultCode> DeleteAgentInstance(DeleteAgentInstanceCommand command)
        {
            try
            {
                    // The outcome of the delete arrives as a DeleteResultCode inside the Response;
                    // only an exception from the sender takes the catch path below.
                    return _httpSender.Post<Response<DeleteResultCode>>(command, "pos", "agentInstance", "deleteAgentInstance");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<AgentInstanceListItem>>> GetAgentInstanceListItemAsync(GetAgentInstanceListItemRequest request)
        {
            var callTask = _httpSender.PostAsync<Response<GetResult<AgentInstanceListItem>>>(request, "pos", "agentInstance", "getAgentInstanceListItem");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<GetResult<AgentInstanceListItem>> GetAgentInstanceListItem(GetAgentInstanceListItemRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<GetResult<AgentInstanceListItem>>>(request, "pos", "agentInstance", "getAgentInstanceListItem");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<ResponseList<AgentInstanceListItem>> GetAgentInstanceListItemsAsync(GetAgentInstanceListItemsRequest request)
        {
            // A list query returns ResponseList rather than Response, so the collection type comes
            // from the wrapper and not from a type argument on Response.
            var callTask = _httpSender.PostAsync<ResponseList<AgentInstanceListItem>>(request, "pos", "agentInstance", "getAgentInstanceListItems");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public ResponseList<AgentInstanceListItem> GetAgentInstanceListItems(GetAgentInstanceListItemsRequest request)
        {
            try
            {
                    return _httpSender.Post<ResponseList<AgentInstanceListItem>>(request, "pos", "agentInstance", "getAgentInstanceListItems");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IStreamWithMetadata>> GetAgentLogFileStreamAsync(GetAgentLogFileStreamRequest request)
        {
            // Reads the log file through GetStreamAsync instead of PostAsync, using the same route
            // parts; the sender fixes the result type, so no generic argument is passed.
            var callTask = _httpSender.GetStreamAsync(request, "pos", "agentInstance", "getAgentLogFileStream");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<IStreamWithMetadata> GetAgentLogFileStream(GetAgentLogFileStreamRequest request)
        {
            try
            {
                    // Blocking counterpart of GetAgentLogFileStreamAsync through GetStream; the
                    // returned Response wraps an IStreamWithMetadata built by the sender.
                    return _httpSender.GetStream(request, "pos", "agentInstance", "getAgentLogFileStream");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<AgentLogResult>> RequestAgentLogAsync(RequestAgentLogCommand command)
        {
            var callTask = _httpSender.PostAsync<Response<AgentLogResult>>(command, "pos", "agentInstance", "requestAgentLog");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<AgentLogResult> RequestAgentLog(RequestAgentLogCommand command)
        {
            try
            {
                    return _httpSender.Post<Response<AgentLogResult>>(command, "pos", "agentInstance", "requestAgentLog");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UploadAgentLogAsync(UploadAgentLogCommand command)
        {
            var callTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "agentInstance", "uploadAgentLog");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<Unit> UploadAgentLog(UploadAgentLogCommand command)
        {
            try
            {
                    return _httpSender.Post<Response<Unit>>(command, "pos", "agentInstance", "uploadAgentLog");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
