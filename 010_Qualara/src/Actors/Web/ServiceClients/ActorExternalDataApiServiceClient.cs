/*
 * Posts commands that update external data for actors (accounting, financial and inventory) to a
 * remote API, each in an asynchronous and a synchronous form. Every call goes through the
 * inherited _httpSender with the path segments "actors", "actorExternalData" and the operation
 * name. The synchronous forms log any exception as a warning and rethrow it, while the
 * asynchronous forms return the sender's task unhandled. Service returns this instance, so the
 * client serves as its own async interface.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients;

internal class ActorExternalDataApiServiceClient : WebClient<IActorExternalDataApiServiceAsyncClient>, IActorExternalDataApiServiceAsyncClient, IActorExternalDataApiServiceClient
{
    /// <summary>
    /// The typed logger is cast to the non-generic ILog that the base constructor takes.
    /// </summary>
    public ActorExternalDataApiServiceClient(WebClientConfiguration config,
                                             ILog<ActorExternalDataApiServiceClient> log,
                                             IHttpSender httpSender) : base(config, (ILog)log, httpSender)
    { }

    public override IActorExternalDataApiServiceAsyncClient Service => this;

    public Task<Response<UpdateActorsAccountingExternalDataResult>> UpdateActorsAccountingExternalDataAsync(UpdateActorsAccountingExternalDataCommand command)
    {
        Task<Response<UpdateActorsAccountingExternalDataResult>> Task = _httpSender.PostAsync<Response<UpdateActorsAccountingExternalDataResult>>(command, "actors", "actorExternalData", "updateActorsAccountingExternalData");
        Task.ConfigureAwait(false);

        return Task;
    }

    public Response<UpdateActorsAccountingExternalDataResult> UpdateActorsAccountingExternalData(UpdateActorsAccountingExternalDataCommand command)
    {
        try
        {
            return _httpSender.Post<Response<UpdateActorsAccountingExternalDataResult>>(command, "actors", "actorExternalData", "updateActorsAccountingExternalData");
        }
        catch (Exception e)
        {
            // Logging first and then using a bare throw keeps the original stack trace for the
            // caller.
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Financial data has its own command and result types and the operation name
    /// "updateActorsFinancialData", separate from the accounting update above.
    /// </summary>
    public Task<Response<UpdateActorsFinancialDataResult>> UpdateActorsFinancialDataAsync(UpdateActorsFinancialDataCommand command)
    {
        Task<Response<UpdateActorsFinancialDataResult>> Task = _httpSender.PostAsync<Response<UpdateActorsFinancialDataResult>>(command, "actors", "actorExternalData", "updateActorsFinancialData");
        Task.ConfigureAwait(false);

        return Task;
    }

    public Response<UpdateActorsFinancialDataResult> UpdateActorsFinancialData(UpdateActorsFinancialDataCommand command)
    {
        try
        {
            return _httpSender.Post<Response<UpdateActorsFinancialDataResult>>(command, "actors", "actorExternalData", "updateActorsFinancialData");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Inventory updates return Response&lt;Unit&gt;, so the response carries no payload beyond the
    /// wrapper, unlike the accounting and financial updates with their own result types.
    /// </summary>
    public Task<Response<Unit>> UpdateActorsInventoryExternalDataAsync(UpdateActorsInventoryExternalDataCommand command)
    {
        Task<Response<Unit>> Task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorExternalData", "updateActorsInventoryExternalData");
        Task.ConfigureAwait(false);

        return Task;
    }

    public Response<Unit> UpdateActorsInventoryExternalData(UpdateActorsInventoryExternalDataCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "actors", "actorExternalData", "updateActorsInventoryExternalData");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
