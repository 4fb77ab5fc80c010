/*
 * Reads and changes the actors setup on a remote API through the inherited HTTP sender: it fetches
 * the setup, fetches its defined levels, resets it and updates it. Each operation is a POST of its
 * request or command to "actors", "actorsSetup" and the operation name. Every operation is offered
 * both as a call returning the sender's task and as a blocking call that logs a warning with the
 * exception text and rethrows.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
  internal class ActorsSetupApiServiceClient : WebClient<IActorsSetupApiServiceAsyncClient>, IActorsSetupApiServiceAsyncClient, IActorsSetupApiServiceClient
  {
    public ActorsSetupApiServiceClient(WebClientConfiguration config, ILog<ActorsSetupApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this instance, since this class implements the async interface itself.
    /// </summary>
    public override IActorsSetupApiServiceAsyncClient Service
    {
      get { return this; }
    }

    /// <summary>
    /// The setup comes wrapped as GetResult&lt;ActorsSetupInfo&gt;, while the defined levels come
    /// back as a bare DefinedLevelsInfo inside the response.
    /// </summary>
    public Task<Response<GetResult<ActorsSetupInfo>>> GetActorsSetupAsync(GetActorsSetupRequest request)
    {
      var task = _httpSender.PostAsync<Response<GetResult<ActorsSetupInfo>>>(request, "actors", "actorsSetup", "getActorsSetup");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<GetResult<ActorsSetupInfo>> GetActorsSetup(GetActorsSetupRequest request)
    {
      // The bare throw rethrows the same exception with its stack trace after the warning is
      // written, so the blocking call never swallows a failure.
      try
      {
        return _httpSender.Post<Response<GetResult<ActorsSetupInfo>>>(request, "actors", "actorsSetup", "getActorsSetup");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    public Task<Response<DefinedLevelsInfo>> GetActorsSetupDefinedLevelsAsync(GetActorsSetupDefinedLevelsRequest request)
    {
      var task = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, "actors", "actorsSetup", "getActorsSetupDefinedLevels");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<DefinedLevelsInfo> GetActorsSetupDefinedLevels(GetActorsSetupDefinedLevelsRequest request)
    {
      try
      {
        return _httpSender.Post<Response<DefinedLevelsInfo>>(request, "actors", "actorsSetup", "getActorsSetupDefinedLevels");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Reset and update both return Response&lt;Unit&gt;, so neither gives back the resulting
    /// setup; reading it afterwards takes a separate GetActorsSetup call.
    /// </summary>
    public Task<Response<Unit>> ResetActorsSetupAsync(ResetActorsSetupCommand command)
    {
      var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorsSetup", "resetActorsSetup");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<Unit> ResetActorsSetup(ResetActorsSetupCommand command)
    {
      try
      {
        return _httpSender.Post<Response<Unit>>(command, "actors", "actorsSetup", "resetActorsSetup");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    public Task<Response<Unit>> UpdateActorsSetupAsync(UpdateActorsSetupCommand command)
    {
      var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorsSetup", "updateActorsSetup");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<Unit> UpdateActorsSetup(UpdateActorsSetupCommand command)
    {
      try
      {
        return _httpSender.Post<Response<Unit>>(command, "actors", "actorsSetup", "updateActorsSetup");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
  }
}
