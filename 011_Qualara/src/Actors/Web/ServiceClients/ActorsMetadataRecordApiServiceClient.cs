/*
 * Reads and maintains actors metadata records on a remote API through the inherited HTTP sender.
 * It creates and updates a record, fetches one record, the current one, all of them or those for
 * given organizational units, and checks whether a name is unique. Every operation, including the
 * reads and the uniqueness check, is a POST of the request or command, addressed by "actors",
 * "actorsMetadataRecord" and the operation name. Each has a task-returning form that returns the
 * sender's task directly and a blocking form that logs any exception as a warning and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
  internal class ActorsMetadataRecordApiServiceClient : WebClient<IActorsMetadataRecordApiServiceAsyncClient>, IActorsMetadataRecordApiServiceAsyncClient, IActorsMetadataRecordApiServiceClient
  {
    public ActorsMetadataRecordApiServiceClient(WebClientConfiguration config, ILog<ActorsMetadataRecordApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// The class itself implements the async interface, so Service hands out this instance and
    /// callers reach these same methods through it.
    /// </summary>
    public override IActorsMetadataRecordApiServiceAsyncClient Service
    {
      get { return this; }
    }

    /// <summary>
    /// Creation yields Response&lt;CreateResult&gt;, while updating yields Response&lt;Unit&gt;, so
    /// only creation gives the caller a result object.
    /// </summary>
    public Task<Response<CreateResult>> CreateActorsMetadataRecordAsync(CreateActorsMetadataRecordCommand command)
    {
      var task = _httpSender.PostAsync<Response<CreateResult>>(command, "actors", "actorsMetadataRecord", "createActorsMetadataRecord");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<CreateResult> CreateActorsMetadataRecord(CreateActorsMetadataRecordCommand command)
    {
      // Logging happens before the bare throw, which rethrows the original exception with its
      // stack trace intact; no fallback value is ever returned.
      try
      {
        return _httpSender.Post<Response<CreateResult>>(command, "actors", "actorsMetadataRecord", "createActorsMetadataRecord");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Returns the sender's task unchanged, so errors surface only when the caller awaits it and
    /// are not logged by this class.
    /// </summary>
    public Task<Response<GetResult<ActorsMetadataRecord>>> GetActorsMetadataRecordAsync(GetActorsMetadataRecordRequest request)
    {
      var task = _httpSender.PostAsync<Response<GetResult<ActorsMetadataRecord>>>(request, "actors", "actorsMetadataRecord", "getActorsMetadataRecord");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<GetResult<ActorsMetadataRecord>> GetActorsMetadataRecord(GetActorsMetadataRecordRequest request)
    {
      try
      {
        return _httpSender.Post<Response<GetResult<ActorsMetadataRecord>>>(request, "actors", "actorsMetadataRecord", "getActorsMetadataRecord");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Returns a single list for the whole request, with elements of ActorMetadataRecordWithOuId
    /// rather than the ActorsMetadataRecord type used by the get-all call.
    /// </summary>
    public Task<Response<IList<ActorMetadataRecordWithOuId>>> GetActorsMetadataRecordsByOrganizationalUnitsAsync(GetActorsMetadataRecordsByOrganizationalUnitsRequest request)
    {
      var task = _httpSender.PostAsync<Response<IList<ActorMetadataRecordWithOuId>>>(request, "actors", "actorsMetadataRecord", "getActorsMetadataRecordsByOrganizationalUnits");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<IList<ActorMetadataRecordWithOuId>> GetActorsMetadataRecordsByOrganizationalUnits(GetActorsMetadataRecordsByOrganizationalUnitsRequest request)
    {
      try
      {
        return _httpSender.Post<Response<IList<ActorMetadataRecordWithOuId>>>(request, "actors", "actorsMetadataRecord", "getActorsMetadataRecordsByOrganizationalUnits");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// All records come back as IList&lt;ActorsMetadataRecord&gt; in one response, and the request
    /// object is still sent as the POST body.
    /// </summary>
    public Task<Response<IList<ActorsMetadataRecord>>> GetAllActorsMetadataRecordsAsync(GetAllActorsMetadataRecordsRequest request)
    {
      var task = _httpSender.PostAsync<Response<IList<ActorsMetadataRecord>>>(request, "actors", "actorsMetadataRecord", "getAllActorsMetadataRecords");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<IList<ActorsMetadataRecord>> GetAllActorsMetadataRecords(GetAllActorsMetadataRecordsRequest request)
    {
      try
      {
        return _httpSender.Post<Response<IList<ActorsMetadataRecord>>>(request, "actors", "actorsMetadataRecord", "getAllActorsMetadataRecords");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Shares its return type with GetActorsMetadataRecordAsync and differs only in request type
    /// and the operation name getCurrentActorsMetadataRecord.
    /// </summary>
    public Task<Response<GetResult<ActorsMetadataRecord>>> GetCurrentActorsMetadataRecordAsync(GetCurrentActorsMetadataRecordRequest request)
    {
      var task = _httpSender.PostAsync<Response<GetResult<ActorsMetadataRecord>>>(request, "actors", "actorsMetadataRecord", "getCurrentActorsMetadataRecord");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<GetResult<ActorsMetadataRecord>> GetCurrentActorsMetadataRecord(GetCurrentActorsMetadataRecordRequest request)
    {
      try
      {
        return _httpSender.Post<Response<GetResult<ActorsMetadataRecord>>>(request, "actors", "actorsMetadataRecord", "getCurrentActorsMetadataRecord");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// The uniqueness answer arrives as Response&lt;bool&gt;; the check itself is made on the
    /// remote side, not in this class.
    /// </summary>
    public Task<Response<bool>> IsActorsMetadataRecordNameUniqueAsync(IsActorsMetadataRecordNameUniqueRequest request)
    {
      var task = _httpSender.PostAsync<Response<bool>>(request, "actors", "actorsMetadataRecord", "isActorsMetadataRecordNameUnique");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<bool> IsActorsMetadataRecordNameUnique(IsActorsMetadataRecordNameUniqueRequest request)
    {
      try
      {
        return _httpSender.Post<Response<bool>>(request, "actors", "actorsMetadataRecord", "isActorsMetadataRecordNameUnique");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Updates return Response&lt;Unit&gt;, so a successful update carries no data beyond the
    /// response wrapper.
    /// </summary>
    public Task<Response<Unit>> UpdateActorsMetadataRecordAsync(UpdateActorsMetadataRecordCommand command)
    {
      var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorsMetadataRecord", "updateActorsMetadataRecord");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<Unit> UpdateActorsMetadataRecord(UpdateActorsMetadataRecordCommand command)
    {
      try
      {
        return _httpSender.Post<Response<Unit>>(command, "actors", "actorsMetadataRecord", "updateActorsMetadataRecord");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
  }
}
