/*
 * Client for a single point-of-sale endpoint that reports accounting draft usage. It is offered as
 * an async call that returns the sender's task and as a blocking call that logs and rethrows
 * exceptions. Both calls post the request to "pos", "posAccountingDraftUsage",
 * "getAccountingDraftUsageInPos".
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients {
	
	/// <summary>
	/// Serves as both client contracts and as the base class's async type argument, with Service
	/// returning this same instance.
	/// </summary>
	internal class PosAccountingDraftUsageApiServiceClient : WebClient<IPosAccountingDraftUsageApiServiceAsyncClient>, IPosAccountingDraftUsageApiServiceAsyncClient, IPosAccountingDraftUsageApiServiceClient {

		public PosAccountingDraftUsageApiServiceClient(WebClientConfiguration config, ILog<PosAccountingDraftUsageApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) {
		}

		public override IPosAccountingDraftUsageApiServiceAsyncClient Service => this;

		/// <summary>
		/// The fully qualified EntityUsage&lt;PosAccountingDraftUsageKind&gt; names the payload
		/// type; the task is returned without awaiting, so errors reach only the awaiting caller.
		/// </summary>
		public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<PosAccountingDraftUsageKind>>>> GetAccountingDraftUsageInPosAsync(GetAccountingDraftUsageInPosRequest request) {
			var task = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<PosAccountingDraftUsageKind>>>>(request, "pos", "posAccountingDraftUsage", "getAccountingDraftUsageInPos");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Logs the full exception text at Warn and rethrows with the original stack trace intact.
		/// </summary>
		public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<PosAccountingDraftUsageKind>>> GetAccountingDraftUsageInPos(GetAccountingDraftUsageInPosRequest request) {
			try {
				return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<PosAccountingDraftUsageKind>>>>(request, "pos", "posAccountingDraftUsage", "getAccountingDraftUsageInPos");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

	}
}
