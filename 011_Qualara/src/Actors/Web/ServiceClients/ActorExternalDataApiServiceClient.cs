/*
 * Posts updates of externally sourced actor data (accounting external data, financial data and
 * inventory external data) to a remote API through the inherited HTTP sender. Each operation has a
 * task-returning form, which passes back the sender's task, and a blocking form, which logs any
 * exception as a warning before rethrowing it. All three target "actors" and "actorExternalData"
 * plus the operation name.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
  /// <summary>
  /// Follows the same pattern as the other actor service clients in this namespace: the class is
  /// its own async service, exposed through Service.
  /// </summary>
  internal class ActorExternalDataApiServiceClient : WebClient<IActorExternalDataApiServiceAsyncClient>, IActorExternalDataApiServiceAsyncClient, IActorExternalDataApiServiceClient
  {
    public ActorExternalDataApiServiceClient(WebClientConfiguration config, ILog<ActorExternalDataApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender)
    {
    }

    public override IActorExternalDataApiServiceAsyncClient Service
    {
      get { return this; }
    }

    public Task<Response<UpdateActorsAccountingExternalDataResult>> UpdateActorsAccountingExternalDataAsync(UpdateActorsAccountingExternalDataCommand command)
    {
      var task = _httpSender.PostAsync<Response<UpdateActorsAccountingExternalDataResult>>(command, "actors", "actorExternalData", "updateActorsAccountingExternalData");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<UpdateActorsAccountingExternalDataResult> UpdateActorsAccountingExternalData(UpdateActorsAccountingExternalDataCommand command)
    {
      // The bare throw keeps the original exception and stack trace, so callers still receive the
      // sender's failure and the warning log is only a side record.
      try
      {
        return _httpSender.Post<Response<UpdateActorsAccountingExternalDataResult>>(command, "actors", "actorExternalData", "updateActorsAccountingExternalData");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    public Task<Response<UpdateActorsFinancialDataResult>> UpdateActorsFinancialDataAsync(UpdateActorsFinancialDataCommand command)
    {
      var task = _httpSender.PostAsync<Response<UpdateActorsFinancialDataResult>>(command, "actors", "actorExternalData", "updateActorsFinancialData");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<UpdateActorsFinancialDataResult> UpdateActorsFinancialData(UpdateActorsFinancialDataCommand command)
    {
      try
      {
        return _httpSender.Post<Response<UpdateActorsFinancialDataResult>>(command, "actors", "actorExternalData", "updateActorsFinancialData");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
    /// <summary>
    /// Inventory updates return Response&lt;Unit&gt; rather than a dedicated result type, unlike
    /// the accounting and financial updates, which each have their own result class.
    /// </summary>
    public Task<Response<Unit>> UpdateActorsInventoryExternalDataAsync(UpdateActorsInventoryExternalDataCommand command)
    {
      var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorExternalData", "updateActorsInventoryExternalData");
      task.ConfigureAwait(false);
      return task;
    }

    public Response<Unit> UpdateActorsInventoryExternalData(UpdateActorsInventoryExternalDataCommand command)
    {
      try
      {
        return _httpSender.Post<Response<Unit>>(command, "actors", "actorExternalData", "updateActorsInventoryExternalData");
      }
      catch (Exception exception)
      {
        _log.Warn(exception.ToString());
        throw;
      }
    }
  }
}
