/*
 * Posts actor bulk-operation commands (cancel, create from a filter, create from a list of ids)
 * and status queries to a remote API, offering each call in an asynchronous and a synchronous
 * form. Every method hands its argument to the inherited _httpSender with the path segments
 * "actors", "actorBulkOperation" and an operation name, and gets back a Response wrapper typed for
 * that operation. The synchronous forms log any exception as a warning and then rethrow it. The
 * asynchronous forms return the sender's task without handling it, so their failures reach the
 * caller unlogged.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients;

internal class ActorBulkOperationApiServiceClient : WebClient<IActorBulkOperationApiServiceAsyncClient>, IActorBulkOperationApiServiceAsyncClient, IActorBulkOperationApiServiceClient
{
    /// <summary>
    /// The typed logger is cast to the non-generic ILog that the base constructor accepts; config
    /// and sender go to the base unchanged.
    /// </summary>
    public ActorBulkOperationApiServiceClient(WebClientConfiguration config,
                                              ILog<ActorBulkOperationApiServiceClient> log,
                                              IHttpSender httpSender) : base(config, (ILog)log, httpSender)
    { }

    /// <summary>
    /// The client is its own async service: Service returns this instance rather than a separate
    /// object.
    /// </summary>
    public override IActorBulkOperationApiServiceAsyncClient Service => this;

    public Task<Response<CancelBulkOperationResult>> CancelActorBulkOperationAsync(CancelActorBulkOperationCommand command)
    {
        var task = _httpSender.PostAsync<Response<CancelBulkOperationResult>>(command, "actors", "actorBulkOperation", "cancelActorBulkOperation");
        task.ConfigureAwait(false);

        return task;
    }

    public Response<CancelBulkOperationResult> CancelActorBulkOperation(CancelActorBulkOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CancelBulkOperationResult>>(command, "actors", "actorBulkOperation", "cancelActorBulkOperation");
        }
        catch (Exception e)
        {
            // The full exception text, stack trace included, is logged before the bare throw
            // rethrows the exception with its original stack intact.
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// The filter and ids variants both return CreateBulkOperationResult and differ only in their
    /// command type and operation name.
    /// </summary>
    public Task<Response<CreateBulkOperationResult>> CreateActorBulkOperationForFilterAsync(CreateActorBulkOperationForFilterCommand command)
    {
        var task = _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "actors", "actorBulkOperation", "createActorBulkOperationForFilter");
        task.ConfigureAwait(false);

        return task;
    }

    public Response<CreateBulkOperationResult> CreateActorBulkOperationForFilter(CreateActorBulkOperationForFilterCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "actors", "actorBulkOperation", "createActorBulkOperationForFilter");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<CreateBulkOperationResult>> CreateActorBulkOperationForIdsAsync(CreateActorBulkOperationForIdsCommand command)
    {
        var task = _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, "actors", "actorBulkOperation", "createActorBulkOperationForIds");
        task.ConfigureAwait(false);

        return task;
    }

    public Response<CreateBulkOperationResult> CreateActorBulkOperationForIds(CreateActorBulkOperationForIdsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreateBulkOperationResult>>(command, "actors", "actorBulkOperation", "createActorBulkOperationForIds");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Even the status lookup is sent as a POST, with the request object as the body and the status
    /// wrapped in GetResult.
    /// </summary>
    public Task<Response<GetResult<BulkOperationStatus>>> GetActorBulkOperationStatusAsync(GetActorBulkOperationStatusRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetResult<BulkOperationStatus>>>(request, "actors", "actorBulkOperation", "getActorBulkOperationStatus");
        task.ConfigureAwait(false);

        return task;
    }

    public Response<GetResult<BulkOperationStatus>> GetActorBulkOperationStatus(GetActorBulkOperationStatusRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<BulkOperationStatus>>>(request, "actors", "actorBulkOperation", "getActorBulkOperationStatus");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
