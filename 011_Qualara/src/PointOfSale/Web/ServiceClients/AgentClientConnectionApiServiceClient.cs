/*
 * Forwards each agent client connection operation to a remote HTTP service through the shared
 * IHttpSender. Every operation comes in a task-returning form and a blocking form. Both forms pass
 * the same argument and the same three route segments: "pos", "agentClientConnection" and the
 * operation name. They differ only in failure handling: the blocking form logs any exception as a
 * warning and rethrows it, while the task form returns the sender's task without logging. The only
 * state is the configuration, logger and sender that the primary constructor hands to the
 * WebClient base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;
/// <summary>
/// Represents a HTTP client for accessing AgentClientConnectionApiService service.
/// </summary>
internal class AgentClientConnectionApiServiceClient(WebClientConfiguration config, ILog<AgentClientConnectionApiServiceClient> log, IHttpSender httpSender) : WebClient<IAgentClientConnectionApiServiceAsyncClient>(config, log, httpSender)
, IAgentClientConnectionApiServiceAsyncClient
, IAgentClientConnectionApiServiceClient
{
    #region Overrides

    /// <summary>
    /// Returns this same instance as the async service interface the base is generic over, which
    /// works because the class implements that interface itself.
    /// </summary>
    public override IAgentClientConnectionApiServiceAsyncClient Service => this;

    #endregion

    #region IAgentClientConnectionApiServiceAsyncClient

    public Task<Response<AgentConnectionResult>> ConnectToLocalAgentAsync(ConnectToLocalAgentCommand command)
    {
        // The route ends with the operation name, which must match the one in ConnectToLocalAgent
        // so both forms reach the same endpoint.
        var postTask = _httpSender.PostAsync<Response<AgentConnectionResult>>(command, "pos", "agentClientConnection", "connectToLocalAgent");
        postTask.ConfigureAwait(false);
        // The task is returned unawaited, so exceptions from the request reach whoever awaits it
        // and are not logged here.
        return postTask;
    }

    #endregion

    #region IAgentClientConnectionApiServiceClient

    public Response<AgentConnectionResult> ConnectToLocalAgent(ConnectToLocalAgentCommand command)
    {
        try
        {
            // Blocks until the sender's Post returns the typed response, which is handed back
            // unchanged.
            return _httpSender.Post<Response<AgentConnectionResult>>(command, "pos", "agentClientConnection", "connectToLocalAgent");
        }
        catch (Exception exc)
        {
            // exc.ToString() includes the exception type, message, stack trace and inner
            // exceptions, so the warning keeps the full failure detail.
            _log.Warn(exc.ToString());
            // A bare throw rethrows the same exception with its original stack trace, so callers
            // still see the failure after it is logged.
            throw;
        }
    }

    #endregion

    #region IAgentClientConnectionApiServiceAsyncClient

    public Task<Response<Unit>> DisconnectAgentFromClientsAsync(DisconnectAgentFromClientsCommand command)
    {
        // The disconnect operations are typed with Unit rather than a dedicated result type, in
        // both the async and the blocking form.
        var postTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "agentClientConnection", "disconnectAgentFromClients");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentClientConnectionApiServiceClient

    public Response<Unit> DisconnectAgentFromClients(DisconnectAgentFromClientsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "pos", "agentClientConnection", "disconnectAgentFromClients");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IAgentClientConnectionApiServiceAsyncClient

    public Task<Response<Unit>> DisconnectFromLocalAgentAsync(DisconnectFromLocalAgentCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "agentClientConnection", "disconnectFromLocalAgent");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentClientConnectionApiServiceClient

    public Response<Unit> DisconnectFromLocalAgent(DisconnectFromLocalAgentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "pos", "agentClientConnection", "disconnectFromLocalAgent");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IAgentClientConnectionApiServiceAsyncClient

    public Task<Response<AgentConnectionInfo>> GetAgentConnectionInfoAsync(GetAgentConnectionInfoRequest request)
    {
        // Queries such as this one go through the same Post call as the commands, with the request
        // object in the command's place.
        var postTask = _httpSender.PostAsync<Response<AgentConnectionInfo>>(request, "pos", "agentClientConnection", "getAgentConnectionInfo");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentClientConnectionApiServiceClient

    public Response<AgentConnectionInfo> GetAgentConnectionInfo(GetAgentConnectionInfoRequest request)
    {
        try
        {
            return _httpSender.Post<Response<AgentConnectionInfo>>(request, "pos", "agentClientConnection", "getAgentConnectionInfo");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IAgentClientConnectionApiServiceAsyncClient

    public Task<Response<GetResult<AgentProfile>>> GetAgentProfileAsync(GetAgentProfileRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<GetResult<AgentProfile>>>(request, "pos", "agentClientConnection", "getAgentProfile");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentClientConnectionApiServiceClient

    public Response<GetResult<AgentProfile>> GetAgentProfile(GetAgentProfileRequest request)
    {
        try
        {
            // The profile is wrapped in GetResult inside Response, so callers unwrap twice to
            // reach the AgentProfile.
            return _httpSender.Post<Response<GetResult<AgentProfile>>>(request, "pos", "agentClientConnection", "getAgentProfile");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IAgentClientConnectionApiServiceAsyncClient

    public Task<Response<List<AgentProfileDescriptor>>> GetAgentProfileDescriptorsAsync(GetAgentProfileDescriptorsRequest request)
    {
        // Descriptors come back as a List inside the Response, without the GetResult wrapper used
        // by GetAgentProfile.
        var postTask = _httpSender.PostAsync<Response<List<AgentProfileDescriptor>>>(request, "pos", "agentClientConnection", "getAgentProfileDescriptors");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentClientConnectionApiServiceClient

    public Response<List<AgentProfileDescriptor>> GetAgentProfileDescriptors(GetAgentProfileDescriptorsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<AgentProfileDescriptor>>>(request, "pos", "agentClientConnection", "getAgentProfileDescriptors");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion
}
