/*
 * Sends one check request for stock consumption adjustments to the server as a POST and returns
 * the deserialized Response envelope, in an awaitable form and a blocking form. Both forms send
 * the same request object under the segments "pos", "posStockConsumptionAdjustment" and
 * "checkStockConsumptionAdjustments". Only the blocking form logs a failure, as a warning, before
 * rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

internal class PosStockConsumptionAdjustmentApiServiceClient :
	WebClient<IPosStockConsumptionAdjustmentApiServiceAsyncClient>,
	IPosStockConsumptionAdjustmentApiServiceAsyncClient,
	IPosStockConsumptionAdjustmentApiServiceClient
{
	public PosStockConsumptionAdjustmentApiServiceClient(
		WebClientConfiguration config,
		ILog<PosStockConsumptionAdjustmentApiServiceClient> log,
		IHttpSender httpSender)
		: base(config, log, httpSender)
	{

	}

	public override IPosStockConsumptionAdjustmentApiServiceAsyncClient Service => this;

	public Task<Response<CheckPosStockConsumptionAdjustmentsResult>> CheckStockConsumptionAdjustmentsAsync(CheckPosStockConsumptionAdjustmentsRequest request)
	{
		var task = _httpSender.PostAsync<Response<CheckPosStockConsumptionAdjustmentsResult>>(request, "pos", "posStockConsumptionAdjustment", "checkStockConsumptionAdjustments");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<CheckPosStockConsumptionAdjustmentsResult> CheckStockConsumptionAdjustments(CheckPosStockConsumptionAdjustmentsRequest request)
	{
		try
		{
			return _httpSender.Post<Response<CheckPosStockConsumptionAdjustmentsResult>>(request, "pos", "posStockConsumptionAdjustment", "checkStockConsumptionAdjustments");
		}
		catch (Exception e)
		{
			// e.ToString() puts the exception type, message, inner exceptions and stack trace into
			// one warning; the bare throw after it rethrows the same exception with its original
			// stack trace, so the caller still sees the sender's failure.
			_log.Warn( e.ToString() );
			throw;
		}
	}
}
