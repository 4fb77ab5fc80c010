/*
 * Fetches one page of stock adjustment requisitions from the inventory service over HTTP POST. An
 * awaitable method returns the sender's task untouched, and a blocking method logs any exception
 * as a warning and then rethrows it.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using System;
	using System.Threading.Tasks;

	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Logging;
	using Qualara.Core.Contract.WebClient;

	internal class StockAdjustmentRequisitionApiServiceClient : WebClient<IStockAdjustmentRequisitionApiServiceAsyncClient>,
	                                                            IStockAdjustmentRequisitionApiServiceAsyncClient,
	                                                            IStockAdjustmentRequisitionApiServiceClient
	{
		public StockAdjustmentRequisitionApiServiceClient(WebClientConfiguration config,
		                                                  ILog<StockAdjustmentRequisitionApiServiceClient> log,
		                                                  IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning this lets the base client's async-facing Service property use the same
		/// instance and sender.
		/// </summary>
		public override IStockAdjustmentRequisitionApiServiceAsyncClient Service => this;

		/// <summary>
		/// The paged result comes back inside Response exactly as the sender produces it. No paging
		/// values are inspected or adjusted here; they travel inside the request object.
		/// </summary>
		public Task<Response<StockAdjustmentRequisitionsPagedResult>> GetStockAdjustmentRequisitionsPageAsync(GetStockAdjustmentRequisitionsPageRequest request)
		{
			var call = _httpSender.PostAsync<Response<StockAdjustmentRequisitionsPagedResult>>(request,
			                                                                                 "inventory",
			                                                                                 "stockAdjustmentRequisition",
			                                                                                 "getStockAdjustmentRequisitionsPage");
			call.ConfigureAwait(false);
			return call;
		}

		public Response<StockAdjustmentRequisitionsPagedResult> GetStockAdjustmentRequisitionsPage(GetStockAdjustmentRequisitionsPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<StockAdjustmentRequisitionsPagedResult>>(request,
				                                                                             "inventory",
				                                                                             "stockAdjustmentRequisition",
				                                                                             "getStockAdjustmentRequisitionsPage");
			}
			catch (Exception ex)
			{
				// The exception is logged at warning level, and it still propagates because of the
				// bare throw below.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
