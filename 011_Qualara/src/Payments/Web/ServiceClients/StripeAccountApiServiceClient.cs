/*
 * Forwards Stripe account operations to the remote payments API under the "stripeAccount" service
 * name, using the IHttpSender and log held by the WebClient base. Each operation comes as a pair.
 * The async method returns the PostAsync task unchanged. The blocking method calls Post, logs any
 * exception at warning level and rethrows it. Reads and writes alike go out through a Post method
 * with the request or command object as payload, and both methods of a pair pass identical route
 * strings.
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
	/// The async and blocking account interfaces are both implemented here, and Service hands out
	/// this same object.
	/// </summary>
	internal class StripeAccountApiServiceClient : WebClient<IStripeAccountApiServiceAsyncClient>, IStripeAccountApiServiceAsyncClient, IStripeAccountApiServiceClient
	{
		/// <summary>
		/// Holds no fields of its own; configuration, log and sender are all stored by the base
		/// class.
		/// </summary>
		public StripeAccountApiServiceClient(WebClientConfiguration config, ILog<StripeAccountApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		public override IStripeAccountApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Returns the sender's task as is, with no logging; compare the blocking variant, which
		/// logs before rethrowing.
		/// </summary>
		public Task<Response<CreateResult>> CreateStripeAccountAsync(CreateStripeAccountCommand command)
		{
            var result =  _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "stripeAccount", "createStripeAccount");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<CreateResult> CreateStripeAccount(CreateStripeAccountCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, "payments", "stripeAccount", "createStripeAccount");
			}
			catch (System.Exception ex)
			{
				// The exception is written to the log here and then rethrown with throw, so the
				// caller still receives the original exception and stack trace.
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Deletion reports through a DeleteResultCode result, unlike update, which returns
		/// Response of Unit.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteStripeAccountAsync(DeleteStripeAccountCommand command)
		{
            var result =  _httpSender.PostAsync<Response<DeleteResultCode>>(command, "payments", "stripeAccount", "deleteStripeAccount");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<DeleteResultCode> DeleteStripeAccount(DeleteStripeAccountCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, "payments", "stripeAccount", "deleteStripeAccount");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// GetStripeAccount and GetStripeAccounts differ only by a trailing s in the method and
		/// operation names. Their results are GetResult and GetListResult respectively.
		/// </summary>
		public Task<Response<GetResult<StripeAccount>>> GetStripeAccountAsync(GetStripeAccountRequest request)
		{
            var result =  _httpSender.PostAsync<Response<GetResult<StripeAccount>>>(request, "payments", "stripeAccount", "getStripeAccount");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<GetResult<StripeAccount>> GetStripeAccount(GetStripeAccountRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<StripeAccount>>>(request, "payments", "stripeAccount", "getStripeAccount");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public Task<Response<GetListResult<StripeAccount>>> GetStripeAccountsAsync(GetStripeAccountsRequest request)
		{
            var result =  _httpSender.PostAsync<Response<GetListResult<StripeAccount>>>(request, "payments", "stripeAccount", "getStripeAccounts");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<GetListResult<StripeAccount>> GetStripeAccounts(GetStripeAccountsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<StripeAccount>>>(request, "payments", "stripeAccount", "getStripeAccounts");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Connected accounts use their own request and item types, but they are still sent under
		/// the stripeAccount service name.
		/// </summary>
		public Task<Response<GetListResult<StripeConnectedAccount>>> GetStripeConnectedAccountsAsync(GetStripeConnectedAccountsRequest request)
		{
            var result =  _httpSender.PostAsync<Response<GetListResult<StripeConnectedAccount>>>(request, "payments", "stripeAccount", "getStripeConnectedAccounts");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<GetListResult<StripeConnectedAccount>> GetStripeConnectedAccounts(GetStripeConnectedAccountsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<StripeConnectedAccount>>>(request, "payments", "stripeAccount", "getStripeConnectedAccounts");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// A Unit result means no data comes back beyond what Response carries.
		/// </summary>
		public Task<Response<Unit>> UpdateStripeAccountAsync(UpdateStripeAccountCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "stripeAccount", "updateStripeAccount");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> UpdateStripeAccount(UpdateStripeAccountCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "stripeAccount", "updateStripeAccount");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	}
}
