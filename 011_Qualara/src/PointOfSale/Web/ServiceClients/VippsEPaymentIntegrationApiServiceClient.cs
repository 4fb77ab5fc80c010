/*
 * Calls a remote e-payment integration service over HTTP with two operations, each offered as an
 * async method and a blocking twin. Both methods post their command through the inherited
 * IHttpSender with the path segments "pos", "vippsEPaymentIntegration" and the operation name.
 * They return the sender's Response unchanged. The blocking methods log any exception at warning
 * level and rethrow it, while the async ones return the sender's task without logging.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients
{
	internal class VippsEPaymentIntegrationApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IVippsEPaymentIntegrationApiServiceAsyncClient>, IVippsEPaymentIntegrationApiServiceAsyncClient, IVippsEPaymentIntegrationApiServiceClient
	{
		public VippsEPaymentIntegrationApiServiceClient(WebClientConfiguration config, ILog<VippsEPaymentIntegrationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, because the class implements the async interface itself.
		/// </summary>
		public override IVippsEPaymentIntegrationApiServiceAsyncClient Service => this;
		/// <summary>
		/// Returns the sender's task directly; a failure reaches the caller unlogged.
		/// </summary>
		public Task<Response<RegisterSaleVippsEPaymentRefundResult>> RegisterSaleVippsEPaymentRefundAsync(RegisterSaleVippsEPaymentRefundCommand command)
		{
			var task = _httpSender.PostAsync<Response<RegisterSaleVippsEPaymentRefundResult>>(command, new string[3]
			{
				"pos",
				"vippsEPaymentIntegration",
				"registerSaleVippsEPaymentRefund"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<RegisterSaleVippsEPaymentRefundResult> RegisterSaleVippsEPaymentRefund(RegisterSaleVippsEPaymentRefundCommand command)
		{
			try
			{
				// The segments must match those in RegisterSaleVippsEPaymentRefundAsync so both
				// variants reach the same operation.
				return _httpSender.Post<Response<RegisterSaleVippsEPaymentRefundResult>>(command, new string[3]
				{
					"pos",
					"vippsEPaymentIntegration",
					"registerSaleVippsEPaymentRefund"
				});
			}
			catch (Exception ex)
			{
				// Logs the full exception text, including inner exceptions and stack trace, before
				// the bare throw rethrows it with the original trace.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<StartSaleVippsEPaymentResult>> StartSaleVippsEPaymentAsync(StartSaleVippsEPaymentCommand command)
		{
			var task = _httpSender.PostAsync<Response<StartSaleVippsEPaymentResult>>(command, new string[3]
			{
				"pos",
				"vippsEPaymentIntegration",
				"startSaleVippsEPayment"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		/// <summary>
		/// Blocking twin of StartSaleVippsEPaymentAsync, with the same segments and the same
		/// log-and-rethrow handling.
		/// </summary>
		public Response<StartSaleVippsEPaymentResult> StartSaleVippsEPayment(StartSaleVippsEPaymentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<StartSaleVippsEPaymentResult>>(command, new string[3]
				{
					"pos",
					"vippsEPaymentIntegration",
					"startSaleVippsEPayment"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
