/*
 * Wraps the remote command that moves EU VAT from a creditor account to categories. It posts a
 * MoveEuVatFromCreditorAccountToCategoriesCommand through the injected IHttpSender and returns a
 * Response<Unit>. Both forms pass the same strings: "accounting", "creditorCategorySupport" and
 * "moveEuVatFromCreditorAccountToCategories". Only the blocking form catches an exception, logs
 * its text as a warning and rethrows it.
 */
using System;
using System.Threading.Tasks;
using System.Text.Json;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
	internal class CreditorCategorySupportApiServiceClient : WebClient<ICreditorCategorySupportApiServiceAsyncClient>, ICreditorCategorySupportApiServiceAsyncClient, ICreditorCategorySupportApiServiceClient
	{
		/// <summary>
		/// The _log and _httpSender members used below are not declared in this class, so they come
		/// from WebClient, which receives these arguments.
		/// </summary>
		public CreditorCategorySupportApiServiceClient(WebClientConfiguration config, ILog<CreditorCategorySupportApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
			// no methods to initialize
		}

		public override ICreditorCategorySupportApiServiceAsyncClient Service => this;

		public Task<Response<Unit>> MoveEuVatFromCreditorAccountToCategoriesAsync(MoveEuVatFromCreditorAccountToCategoriesCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "creditorCategorySupport", "moveEuVatFromCreditorAccountToCategories");
			result.ConfigureAwait(false);

			return result;
		}

		public Response<Unit> MoveEuVatFromCreditorAccountToCategories(MoveEuVatFromCreditorAccountToCategoriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "creditorCategorySupport", "moveEuVatFromCreditorAccountToCategories");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
