/*
 * Wraps the single pointOfSaleActors operation of the point-of-sale API, which returns an actor's
 * unsettled amount as a decimal. GetActorUnsettledAmountAsync hands back the sender's task without
 * logging. GetActorUnsettledAmount blocks, logs any exception as a warning and rethrows it. Both
 * post to the "pos"/"pointOfSaleActors"/"getActorUnsettledAmount" route.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;
    using Qualara.Core.Contract.Api.Requests;
    

    internal class PointOfSaleActorsApiServiceClient : WebClient<IPointOfSaleActorsApiServiceAsyncClient>, IPointOfSaleActorsApiServiceAsyncClient, IPointOfSaleActorsApiServiceClient
	{
		public PointOfSaleActorsApiServiceClient(WebClientConfiguration config, ILog<PointOfSaleActorsApiServiceClient> log, IHttpSender httpSender)
			:base(config, log, httpSender)
		{
		}

		/// <summary>
		/// The class is its own async service, so this property returns this.
		/// </summary>
		public override IPointOfSaleActorsApiServiceAsyncClient Service => this;

		public Task<Response<decimal>> GetActorUnsettledAmountAsync(GetActorUnsettledAmountRequest request)
		{
			var result = _httpSender.PostAsync<Response<decimal>>(request, "pos", "pointOfSaleActors", "getActorUnsettledAmount");
            result.ConfigureAwait(false);
			return result;
		}

		public Response<decimal> GetActorUnsettledAmount(GetActorUnsettledAmountRequest request)
		{
			try
			{
				return _httpSender.Post<Response<decimal>>(request, "pos", "pointOfSaleActors", "getActorUnsettledAmount");
			}
			catch (Exception e)
			{
				// The warning is written before the rethrow; a caller that catches the exception
				// still leaves this log entry behind.
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
