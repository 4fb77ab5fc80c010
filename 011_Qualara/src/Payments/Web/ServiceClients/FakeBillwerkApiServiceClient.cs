/*
 * Exposes two remote payments operations under "fakeBillwerk" as typed POST calls: reading its
 * state and setting it up. Each has an async form that returns the inherited _httpSender's task
 * unawaited and a sync form that logs failures as warnings before rethrowing them. The setup call
 * returns only a Response<Unit>, so GetFakeBillwerkState is the call that reads back what was set
 * up.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients;

internal class FakeBillwerkApiServiceClient
    : WebClient<IFakeBillwerkApiServiceAsyncClient>, IFakeBillwerkApiServiceAsyncClient, IFakeBillwerkApiServiceClient
{
    public FakeBillwerkApiServiceClient(WebClientConfiguration config,
        ILog<FakeBillwerkApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Service hands back this instance, so the base class's async view is this object.
    /// </summary>
    public override IFakeBillwerkApiServiceAsyncClient Service => this;
    /// <summary>
    /// Reads the reply as a FakeBillwerkStateResult via the "getFakeBillwerkState" operation.
    /// Exceptions surface through the returned task and are not logged here.
    /// </summary>
    public Task<Response<FakeBillwerkStateResult>> GetFakeBillwerkStateAsync(GetFakeBillwerkStateRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<FakeBillwerkStateResult>>(
            request, "payments", "fakeBillwerk", "getFakeBillwerkState");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<FakeBillwerkStateResult> GetFakeBillwerkState(GetFakeBillwerkStateRequest request)
    {
        try
        {
            return _httpSender.Post<Response<FakeBillwerkStateResult>>(
                request, "payments", "fakeBillwerk", "getFakeBillwerkState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> SetupFakeBillwerkAsync(SetupFakeBillwerkCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
            command, "payments", "fakeBillwerk", "setupFakeBillwerk");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    /// <summary>
    /// Sync setup posts to "setupFakeBillwerk" and returns the Unit envelope. A failure is logged
    /// as a warning and then rethrown by the bare throw with its stack preserved.
    /// </summary>
    public Response<Qualara.Core.Contract.Api.Response.Result.Unit> SetupFakeBillwerk(SetupFakeBillwerkCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
                command, "payments", "fakeBillwerk", "setupFakeBillwerk");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
