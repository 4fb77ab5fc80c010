/*
 * Forwards Flatpay company operations to a remote payments API through the IHttpSender inherited
 * from WebClient. Each operation comes as a pair: an async method that returns the sender's
 * PostAsync task, and a blocking method that calls Post, logs any exception as a warning and
 * rethrows it. Every call, reads included, goes out through a Post method with the request or
 * command object as payload and three strings: "payments", "flatpayCompany" and the operation
 * name. Both methods of a pair pass the same three strings, and the methods share no state beyond
 * the fields kept by the base class.
 */
using System.Collections.Generic;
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
	/// One object serves both the async and the blocking client interfaces, so callers using either
	/// contract share the same sender, log and configuration.
	/// </summary>
	internal class FlatpayCompanyApiServiceClient : WebClient<IFlatpayCompanyApiServiceAsyncClient>, IFlatpayCompanyApiServiceAsyncClient, IFlatpayCompanyApiServiceClient
	{
		/// <summary>
		/// Passes all three dependencies straight to the base constructor; the _httpSender and _log
		/// fields used below come from the base class.
		/// </summary>
		public FlatpayCompanyApiServiceClient(WebClientConfiguration config, ILog<FlatpayCompanyApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, so the async client exposed through the base type is this same
		/// object.
		/// </summary>
		public override IFlatpayCompanyApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Has no try/catch, so a failure is not logged here. It reaches the caller through the
		/// returned task, or as a direct throw if PostAsync fails before it returns a task.
		/// </summary>
		public Task<Response<Unit>> AddFlatpayCompanyWebhookAsync(AddFlatpayCompanyWebhookCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "flatpayCompany", "addFlatpayCompanyWebhook");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> AddFlatpayCompanyWebhook(AddFlatpayCompanyWebhookCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "flatpayCompany", "addFlatpayCompanyWebhook");
			}
			catch (System.Exception ex)
			{
				// Logs the full exception text, stack trace included, at warning level before the
				// exception propagates.
				_log.Warn(ex.ToString());

				// A bare throw keeps the original stack trace. The method must return a value, so
				// without a throw the catch block would not compile.
				throw;
			}
		}

		public Task<Response<CreateResult>> CreateFlatpayCompanyAsync(CreateFlatpayCompanyCommand command)
		{
            var result =  _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "flatpayCompany", "createFlatpayCompany");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<CreateResult> CreateFlatpayCompany(CreateFlatpayCompanyCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, "payments", "flatpayCompany", "createFlatpayCompany");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public Task<Response<DeleteResultCode>> DeleteFlatpayCompanyAsync(DeleteFlatpayCompanyCommand command)
		{
            var result =  _httpSender.PostAsync<Response<DeleteResultCode>>(command, "payments", "flatpayCompany", "deleteFlatpayCompany");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<DeleteResultCode> DeleteFlatpayCompany(DeleteFlatpayCompanyCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, "payments", "flatpayCompany", "deleteFlatpayCompany");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// This is a read, yet it still goes through PostAsync with the request object as payload.
		/// The reply is wrapped as a GetListResult of FlatpayCompany.
		/// </summary>
		public Task<Response<GetListResult<FlatpayCompany>>> GetFlatpayCompaniesAsync(GetFlatpayCompaniesRequest request)
		{
            var result =  _httpSender.PostAsync<Response<GetListResult<FlatpayCompany>>>(request, "payments", "flatpayCompany", "getFlatpayCompanies");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<GetListResult<FlatpayCompany>> GetFlatpayCompanies(GetFlatpayCompaniesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<FlatpayCompany>>>(request, "payments", "flatpayCompany", "getFlatpayCompanies");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Single-item reads come back as GetResult, while the list read above uses GetListResult.
		/// </summary>
		public Task<Response<GetResult<FlatpayCompany>>> GetFlatpayCompanyAsync(GetFlatpayCompanyRequest request)
		{
            var result =  _httpSender.PostAsync<Response<GetResult<FlatpayCompany>>>(request, "payments", "flatpayCompany", "getFlatpayCompany");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<GetResult<FlatpayCompany>> GetFlatpayCompany(GetFlatpayCompanyRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<FlatpayCompany>>>(request, "payments", "flatpayCompany", "getFlatpayCompany");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public Task<Response<GetFlatpayCompanyWebhooksResult>> GetFlatpayCompanyWebhooksAsync(GetFlatpayCompanyWebhooksRequest request)
		{
            var result =  _httpSender.PostAsync<Response<GetFlatpayCompanyWebhooksResult>>(request, "payments", "flatpayCompany", "getFlatpayCompanyWebhooks");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<GetFlatpayCompanyWebhooksResult> GetFlatpayCompanyWebhooks(GetFlatpayCompanyWebhooksRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetFlatpayCompanyWebhooksResult>>(request, "payments", "flatpayCompany", "getFlatpayCompanyWebhooks");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Sent under the flatpayCompany service name rather than a separate terminal name. The
		/// reply is a bare read-only list, not a GetListResult.
		/// </summary>
		public Task<Response<IReadOnlyList<FlatpayTerminal>>> GetFlatpayTerminalsAsync(GetFlatpayTerminalsRequest request)
		{
            var result =  _httpSender.PostAsync<Response<IReadOnlyList<FlatpayTerminal>>>(request, "payments", "flatpayCompany", "getFlatpayTerminals");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<IReadOnlyList<FlatpayTerminal>> GetFlatpayTerminals(GetFlatpayTerminalsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IReadOnlyList<FlatpayTerminal>>>(request, "payments", "flatpayCompany", "getFlatpayTerminals");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Unit as the result type means the reply carries nothing beyond what Response itself
		/// holds.
		/// </summary>
		public Task<Response<Unit>> RemoveFlatpayCompanyWebhookAsync(RemoveFlatpayCompanyWebhookCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "flatpayCompany", "removeFlatpayCompanyWebhook");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> RemoveFlatpayCompanyWebhook(RemoveFlatpayCompanyWebhookCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "flatpayCompany", "removeFlatpayCompanyWebhook");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public Task<Response<Unit>> UpdateFlatpayCompanyAsync(UpdateFlatpayCompanyCommand command)
		{
            var result =  _httpSender.PostAsync<Response<Unit>>(command, "payments", "flatpayCompany", "updateFlatpayCompany");
            result.ConfigureAwait(false);
            return result;
		}

		public Response<Unit> UpdateFlatpayCompany(UpdateFlatpayCompanyCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "payments", "flatpayCompany", "updateFlatpayCompany");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	}
}
