/*
 * Sends Flatpay payment commands (cancel, settle, start) to the remote payments API under the
 * "flatpayPayment" service name. It follows the same pattern as the other service clients. Async
 * methods return the sender's PostAsync task without logging. Blocking methods call Post, write
 * any exception to the warning log and rethrow it unchanged.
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
	/// Implements both the async and the blocking Flatpay payment interfaces on one object.
	/// </summary>
	internal class FlatpayPaymentApiServiceClient : WebClient<IFlatpayPaymentApiServiceAsyncClient>, IFlatpayPaymentApiServiceAsyncClient, IFlatpayPaymentApiServiceClient
	{
		public FlatpayPaymentApiServiceClient(WebClientConfiguration config, ILog<FlatpayPaymentApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, so the base class's async client is this same object.
		/// </summary>
		public override IFlatpayPaymentApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Unlike the blocking variant below, this method neither catches nor logs; any error
		/// surfaces through the returned task or a direct throw.
		/// </summary>
		public Task<Response<Unit>> CancelFlatpayPaymentAsync(CancelFlatpayPaymentCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "flatpayPayment", "cancelFlatpayPayment");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> CancelFlatpayPayment(CancelFlatpayPaymentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "flatpayPayment", "cancelFlatpayPayment");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Settlement is the only call here with a typed result; cancel and start return Response
		/// of Unit.
		/// </summary>
		public Task<Response<PerformFlatpaySettlementResult>> PerformFlatpaySettlementAsync(PerformFlatpaySettlementCommand command)
		{
            var result =  _httpSender.PostAsync<Response<PerformFlatpaySettlementResult>>(command, "payments", "flatpayPayment", "performFlatpaySettlement");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<PerformFlatpaySettlementResult> PerformFlatpaySettlement(PerformFlatpaySettlementCommand command)
		{
			try
			{
				return _httpSender.Post<Response<PerformFlatpaySettlementResult>>(command, "payments", "flatpayPayment", "performFlatpaySettlement");
			}
			catch (System.Exception ex)
			{
				// Logs the exception as a warning; the bare throw that follows keeps its original
				// stack trace for the caller.
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public Task<Response<Unit>> StartFlatpayPaymentAsync(StartFlatpayPaymentCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "flatpayPayment", "startFlatpayPayment");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> StartFlatpayPayment(StartFlatpayPaymentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "flatpayPayment", "startFlatpayPayment");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	}
}
