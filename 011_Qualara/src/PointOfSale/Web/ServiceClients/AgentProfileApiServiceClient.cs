/*
 * Forwards agent-profile operations to the remote "pos" API through an injected IHttpSender. It
 * follows the same pairing as the other service clients: an asynchronous method returns the
 * sender's task untouched, and a blocking twin wraps the same call in a log-and-rethrow guard.
 * Each pair shares the controller part "agentProfile" and an operation name, so the two halves
 * must be kept in step. Requests cover a terminal check, create, delete, update and several model
 * or list reads.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using Qualara.Core.Contract.WebClient;
    using Qualara.Core.Contract.Logging;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    
    /// <summary>
    /// One object implements both the async and the blocking profile interfaces, with WebClient
    /// typed on the async one.
    /// </summary>
    internal class AgentProfileApiServiceClient : WebClient<IAgentProfileApiServiceAsyncClient>, IAgentProfileApiServiceAsyncClient, IAgentProfileApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base class, which keeps the sender and logger
        /// used by the methods.
        /// </summary>
        public AgentProfileApiServiceClient(WebClientConfiguration config, ILog<AgentProfileApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service resolves to this instance, so calls made through the base class's Service reach
        /// the async methods below.
        /// </summary>
        public override IAgentProfileApiServiceAsyncClient Service => this;

        public Task<Response<bool>> CheckAnyPaymentTerminalEnabledForAgentProfileAsync(CheckAnyPaymentTerminalEnabledForAgentProfileRequest request)
        {
            // The bool answer travels inside Response, so callers must read it from the wrapper; a
            // send that fails is not logged here.
            var callTask = _httpSender.PostAsync<Response<bool>>(request, "pos", "agentProfile", "checkAnyPaymentTerminalEnabledForAgentProfile");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<bool> CheckAnyPaymentTerminalEnabledForAgentProfile(CheckAnyPaymentTerminalEnabledForAgentProfileRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<bool>>(request, "pos", "agentProfile", "checkAnyPaymentTerminalEnabledForAgentProfile");
                }
            catch (System.Exception ex)
            {
                // Logs the full exception text as a warning, then rethrows it unchanged, so the
                // logging adds a record without swallowing the failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<int>> CreateAgentProfileAsync(CreateAgentProfileCommand command)
        {
            var callTask = _httpSender.PostAsync<Response<int>>(command, "pos", "agentProfile", "createAgentProfile");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<int> CreateAgentProfile(CreateAgentProfileCommand command)
        {
            try
            {
                    // Same endpoint as CreateAgentProfileAsync; the int result is wrapped in
                    // Response just as in the async version.
                    return _httpSender.Post<Response<int>>(command, "pos", "agentProfile", "createAgentProfile");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteAgentProfileAsync(DeleteAgentProfileCommand command)
        {
            var callTask = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "pos", "agentProfile", "deleteAgentProfile");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<DeleteResultCode> DeleteAgentProfile(DeleteAgentProfileCommand command)
        {
            try
            {
                    // The delete outcome comes back as a DeleteResultCode inside Response, so a
                    // refused delete does not raise an exception here.
                    return _httpSender.Post<Response<DeleteResultCode>>(command, "pos", "agentProfile", "deleteAgentProfile");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<AgentProfileListItem>>> GetAgentProfileListItemAsync(GetAgentProfileListItemRequest request)
        {
            // A single item is wrapped twice, in GetResult and then in Response, while the list
            // call below uses ResponseList instead.
            var callTask = _httpSender.PostAsync<Response<GetResult<AgentProfileListItem>>>(request, "pos", "agentProfile", "getAgentProfileListItem");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<GetResult<AgentProfileListItem>> GetAgentProfileListItem(GetAgentProfileListItemRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<GetResult<AgentProfileListItem>>>(request, "pos", "agentProfile", "getAgentProfileListItem");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<ResponseList<AgentProfileListItem>> GetAgentProfileListItemsAsync(GetAgentProfileListItemsRequest request)
        {
            // Sends the list request with the operation name "getAgentProfileListItems", which
            // differs from the single-item call only by the trailing s.
            var callTask = _httpSender.PostAsync<ResponseList<AgentProfileListItem>>(request, "pos", "agentProfile", "getAgentProfileListItems");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public ResponseList<AgentProfileListItem> GetAgentProfileListItems(GetAgentProfileListItemsRequest request)
        {
            try
            {
                    return _httpSender.Post<ResponseList<AgentProfileListItem>>(request, "pos", "agentProfile", "getAgentProfileListItems");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<AgentProfileModel>>> GetAgentProfileModelAsync(GetAgentProfileModelRequest request)
        {
            // Fetches the full profile model as opposed to the list item, again wrapped in
            // GetResult inside Response.
            var callTask = _httpSender.PostAsync<Response<GetResult<AgentProfileModel>>>(request, "pos", "agentProfile", "getAgentProfileModel");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<GetResult<AgentProfileModel>> GetAgentProfileModel(GetAgentProfileModelRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<GetResult<AgentProfileModel>>>(request, "pos", "agentProfile", "getAgentProfileModel");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<CreateAgentProfileModel>>> GetCreateAgentProfileModelAsync(GetCreateAgentProfileModelRequest request)
        {
            // Fetches the model used for creating a profile, under its own operation name,
            // separate from getAgentProfileModel.
            var callTask = _httpSender.PostAsync<Response<GetResult<CreateAgentProfileModel>>>(request, "pos", "agentProfile", "getCreateAgentProfileModel");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<GetResult<CreateAgentProfileModel>> GetCreateAgentProfileModel(GetCreateAgentProfileModelRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<GetResult<CreateAgentProfileModel>>>(request, "pos", "agentProfile", "getCreateAgentProfileModel");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateAgentProfileAsync(UpdateAgentProfileCommand command)
        {
            // The update answer is typed Response<Unit>, so the wrapper carries no data result
            // beyond its own fields.
            var callTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "agentProfile", "updateAgentProfile");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<Unit> UpdateAgentProfile(UpdateAgentProfileCommand command)
        {
            try
            {
                    // Blocking update over the same route as UpdateAgentProfileAsync.
                    return _httpSender.Post<Response<Unit>>(command, "pos", "agentProfile", "updateAgentProfile");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
