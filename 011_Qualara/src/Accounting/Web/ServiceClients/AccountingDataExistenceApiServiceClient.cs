/*
 * Exposes the remote check for whether an actor has accounting data, in two forms that post the
 * same request through the injected IHttpSender with "accounting", "accountingDataExistence" and
 * "checkActorAccountingDataExistence", and return a ResponseList of AccountingDataExistenceResult.
 * The blocking form logs any exception as a warning and then rethrows it. The task form hands back
 * the sender's task without catching anything.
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
	internal class AccountingDataExistenceApiServiceClient : WebClient<IAccountingDataExistenceApiServiceAsyncClient>, IAccountingDataExistenceApiServiceAsyncClient, IAccountingDataExistenceApiServiceClient
	{
		public AccountingDataExistenceApiServiceClient(WebClientConfiguration config, ILog<AccountingDataExistenceApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
			// no methods to initialize
		}

		/// <summary>
		/// The WebClient base is typed over the async interface, and this instance serves as that
		/// interface itself.
		/// </summary>
		public override IAccountingDataExistenceApiServiceAsyncClient Service => this;

		public Task<ResponseList<AccountingDataExistenceResult>> CheckActorAccountingDataExistenceAsync(CheckActorAccountingDataExistenceRequest request)
		{
			var result = _httpSender.PostAsync<ResponseList<AccountingDataExistenceResult>>(request, "accounting", "accountingDataExistence", "checkActorAccountingDataExistence");
			result.ConfigureAwait(false);

			return result;
		}

		public ResponseList<AccountingDataExistenceResult> CheckActorAccountingDataExistence(CheckActorAccountingDataExistenceRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<AccountingDataExistenceResult>>(request, "accounting", "accountingDataExistence", "checkActorAccountingDataExistence");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
