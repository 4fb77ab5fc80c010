/*
 * Wraps two inventory financial account lookups as HTTP POST calls through the injected sender:
 * one finds a single account by number, the other finds several by their numbers. Each lookup
 * comes in an awaitable form and a blocking form. The awaitable methods return the sender's task
 * as it is, so any failure reaches the awaiting caller without being logged here. The blocking
 * methods write the exception text as a warning and then rethrow it unchanged. Apart from what the
 * base type holds, no state is kept, so one instance can serve both interfaces it implements.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	using Qualara.Accounting.Web.ServiceClients;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;
	using Qualara.Core.Contract.WebClient;

	internal class InventoryFinancialAccountApiServiceClient : WebClient<IInventoryFinancialAccountApiServiceAsyncClient>,
	                                                           IInventoryFinancialAccountApiServiceAsyncClient,
	                                                           IInventoryFinancialAccountApiServiceClient
	{
		public InventoryFinancialAccountApiServiceClient(WebClientConfiguration config,
		                                                 ILog<InventoryFinancialAccountApiServiceClient> log,
		                                                 IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Service returns this, so the async interface obtained from the base client resolves to
		/// this same object.
		/// </summary>
		public override IInventoryFinancialAccountApiServiceAsyncClient Service => this;

		/// <summary>
		/// The single lookup's result arrives wrapped in GetResult, whereas the batch lookup below
		/// returns a list of KeyedResult entries keyed by int.
		/// </summary>
		public Task<Response<GetResult<FinancialAccount>>> GetInventoryFinancialAccountByNumberAsync(GetInventoryFinancialAccountByNumberRequest request)
		{
			var call = _httpSender.PostAsync<Response<GetResult<FinancialAccount>>>(request,
			                                                                        "inventory",
			                                                                        "inventoryFinancialAccount",
			                                                                        "getInventoryFinancialAccountByNumber");
			call.ConfigureAwait(false);
			return call;
		}

		public Response<GetResult<FinancialAccount>> GetInventoryFinancialAccountByNumber(GetInventoryFinancialAccountByNumberRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<FinancialAccount>>>(request,
				                                                                   "inventory",
				                                                                   "inventoryFinancialAccount",
				                                                                   "getInventoryFinancialAccountByNumber");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Both forms of this batch lookup must pass the same three path strings; if they differ,
		/// the two forms would call different remote operations.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, FinancialAccount>>>> GetInventoryFinancialAccountsByNumbersAsync(GetInventoryFinancialAccountsByNumbersRequest request)
		{
			var call = _httpSender.PostAsync<Response<IList<KeyedResult<int, FinancialAccount>>>>(request,
			                                                                                      "inventory",
			                                                                                      "inventoryFinancialAccount",
			                                                                                      "getInventoryFinancialAccountsByNumbers");
			call.ConfigureAwait(false);
			return call;
		}

		public Response<IList<KeyedResult<int, FinancialAccount>>> GetInventoryFinancialAccountsByNumbers(GetInventoryFinancialAccountsByNumbersRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, FinancialAccount>>>>(request,
				                                                                                 "inventory",
				                                                                                 "inventoryFinancialAccount",
				                                                                                 "getInventoryFinancialAccountsByNumbers");
			}
			catch (Exception ex)
			{
				// ex.ToString() includes the exception type, message and stack trace, and the bare
				// throw that follows keeps that stack for the caller.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
