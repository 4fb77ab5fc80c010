/*
 * Forwards a request for an actor's unsettled amount to a remote endpoint through the injected
 * HTTP sender. It offers a task-returning call and a blocking call that share one route triple.
 * The blocking call logs any failure as a warning before rethrowing it, while the task-returning
 * one leaves faults to whoever awaits the task.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class PointOfSaleActorsApiServiceClient : WebClient<IPointOfSaleActorsApiServiceAsyncClient>, IPointOfSaleActorsApiServiceAsyncClient, IPointOfSaleActorsApiServiceClient
    {
        public PointOfSaleActorsApiServiceClient(WebClientConfiguration config, ILog<PointOfSaleActorsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself, because this class implements the async contract that the
        /// WebClient base is typed on.
        /// </summary>
        public override IPointOfSaleActorsApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<decimal>> GetActorUnsettledAmountAsync(GetActorUnsettledAmountRequest request)
        {
            Task<Response<decimal>> response = _httpSender.PostAsync<Response<decimal>>(request, "pos", "pointOfSaleActors", "getActorUnsettledAmount");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<decimal> GetActorUnsettledAmount(GetActorUnsettledAmountRequest request)
        {
            try
            {
                Response<decimal> response = _httpSender.Post<Response<decimal>>(request, "pos", "pointOfSaleActors", "getActorUnsettledAmount");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                // A bare throw keeps the original stack trace after the warning is written.
                throw;
            }
        }
    }
}
