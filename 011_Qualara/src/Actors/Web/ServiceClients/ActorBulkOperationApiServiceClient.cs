/*
 * Sends bulk-operation commands and status requests for actors to a remote API through the
 * inherited HTTP sender. Each of the four operations comes in a blocking form and a task-returning
 * form. Every call is a POST whose body is the given command or request, addressed by "actors",
 * "actorBulkOperation" and the operation name. Blocking calls log any exception as a warning and
 * rethrow it, while task-returning calls hand back the sender's task as is.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
  /// <summary>
  /// One instance implements both the synchronous and asynchronous client interfaces, so the base
  /// class's service type argument is the async interface this class itself satisfies.
  /// </summary>
  internal class ActorBulkOperationApiServiceClient : WebClient<IActorBulkOperationApiServiceAsyncClient>, IActorBulkOperationApiServiceAsyncClient, IActorBulkOperationApiServiceClient
  {
    public ActorBulkOperationApiServiceClient(WebClientConfiguration config, ILog<ActorBulkOperationApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender)
    {
    }

    public override IActorBulkOperationApiServiceAsyncClient Service
    {
      get { return this; }
    }

    /// <summary>
    /// Returns the sender's task unchanged, so a failure surfaces only when the caller awaits it
    /// and is not logged here, unlike in the blocking variant.
    /// </summary>
    public Task<Response<CancelBulkOperationResult>> CancelActorBulkOperationAsync(CancelActorBulkOperationCommand command)
    {
      var task = _httpSender.PostAsync<Response<CancelBulkOperationResult>>(command, "actors", "actorBulkOperation", "cancelActorBulkOperation");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<CancelBulkOperationResult> CancelActorBulkOperation(CancelActorBulkOperationCommand command)
    {
      // The catch records exception.ToString(), which carries the type, message and stack trace.
      // The bare throw then rethrows the same exception with its original stack, so callers still
      // see the sender's failure.
      try
      {
        return _httpSender.Post<Response<CancelBulkOperationResult>>(command, "actors", "actorBulkOperation", "cancelActorBulkOperation");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Creation by filter and creation by ids share CreateBulkOperationResult as their result type
    /// and differ only in command type and operation name.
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
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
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
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Status is read with a POST rather than a GET, so the request object travels as the body; the
    /// status comes wrapped as GetResult&lt;BulkOperationStatus&gt;.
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
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
  }
}
