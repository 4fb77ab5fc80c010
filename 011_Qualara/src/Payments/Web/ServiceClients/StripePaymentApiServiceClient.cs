/*
 * Sends Stripe payment cancel and start commands to the remote payments API under the
 * "stripePayment" service name. Each command has an async form that returns the PostAsync task and
 * a blocking form that calls Post. Only the blocking form logs a failure as a warning, and it then
 * rethrows the exception.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Payments.Web.ServiceClients
{
	/// <summary>
	/// One object implements both the async and the blocking Stripe payment interfaces; Service
	/// returns this same instance.
	/// </summary>
	internal class StripePaymentApiServiceClient : WebClient<IStripePaymentApiServiceAsyncClient>, IStripePaymentApiServiceAsyncClient, IStripePaymentApiServiceClient
	{
		public StripePaymentApiServiceClient(WebClientConfiguration config, ILog<StripePaymentApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		public override IStripePaymentApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Both commands here return Response of Unit, so callers learn nothing beyond what
		/// Response itself carries.
		/// </summary>
		public Task<Response<Unit>> CancelStripePaymentAsync(CancelStripePaymentCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "stripePayment", "cancelStripePayment");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> CancelStripePayment(CancelStripePaymentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "stripePayment", "cancelStripePayment");
			}
			catch (System.Exception ex)
			{
				// Logs at warning level only; the rethrow below leaves handling to the caller with
				// the stack trace intact.
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public Task<Response<Unit>> StartStripePaymentAsync(StartStripePaymentCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "stripePayment", "startStripePayment");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> StartStripePayment(StartStripePaymentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "stripePayment", "startStripePayment");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	}
}
