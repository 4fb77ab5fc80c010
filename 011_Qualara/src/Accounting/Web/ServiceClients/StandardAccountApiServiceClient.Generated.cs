/*
 * Wraps the accounting service's standard account operations as paired HTTP calls sent under the
 * "standardAccount" route through the inherited IHttpSender. Each Async method returns the task
 * from PostAsync unchanged, and each blocking method calls Post, logging any exception as a
 * warning before rethrowing it. Reads of all or one standard account, the lookup of missing
 * standard accounts and the command that creates accounts from standard accounts all go through
 * the same Post path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
	/// <summary>
	/// Serves both the async and the blocking client interface from one instance.
	/// </summary>
	internal class StandardAccountApiServiceClient : WebClient<IStandardAccountApiServiceAsyncClient>, IStandardAccountApiServiceAsyncClient, IStandardAccountApiServiceClient
	{
		public StandardAccountApiServiceClient(WebClientConfiguration config, ILog<StandardAccountApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{

		}

		/// <summary>
		/// Returns this instance as the async client, so no separate object is built for it.
		/// </summary>
		public override IStandardAccountApiServiceAsyncClient Service => this;
	
		public Task<Response<CreateAccountsByStandardAccountsResult>> CreateAccountsByStandardAccountsAsync(CreateAccountsByStandardAccountsCommand command)
		{
			// No try/catch wraps this call, so errors reach the caller through the returned task
			// and are not logged here.
			var task = _httpSender.PostAsync<Response<CreateAccountsByStandardAccountsResult>>(command, "accounting", "standardAccount", "createAccountsByStandardAccounts");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<CreateAccountsByStandardAccountsResult> CreateAccountsByStandardAccounts(CreateAccountsByStandardAccountsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateAccountsByStandardAccountsResult>>(command, "accounting", "standardAccount", "createAccountsByStandardAccounts");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// The result is a List of StandardAccount directly inside Response, not wrapped in
		/// GetResult as in GetStandardAccount, so the two replies are read into different shapes.
		/// </summary>
		public Task<Response<List<StandardAccount>>> GetAllStandardAccountsAsync(GetAllStandardAccountsRequest request)
		{
			var task = _httpSender.PostAsync<Response<List<StandardAccount>>>(request, "accounting", "standardAccount", "getAllStandardAccounts");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<List<StandardAccount>> GetAllStandardAccounts(GetAllStandardAccountsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<StandardAccount>>>(request, "accounting", "standardAccount", "getAllStandardAccounts");
			}
			catch (Exception e)
			{
				// The warning carries the full exception text including its stack trace, and
				// throw; rethrows the same exception with its stack intact.
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetResult<MissingStandardAccountsModel>>> GetMissingStandardAccountsAsync(GetMissingStandardAccountsRequest request)
		{
			// The operation string must stay identical to the one in the blocking
			// GetMissingStandardAccounts below, since each pair hard-codes it separately.
			var task = _httpSender.PostAsync<Response<GetResult<MissingStandardAccountsModel>>>(request, "accounting", "standardAccount", "getMissingStandardAccounts");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<MissingStandardAccountsModel>> GetMissingStandardAccounts(GetMissingStandardAccountsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<MissingStandardAccountsModel>>>(request, "accounting", "standardAccount", "getMissingStandardAccounts");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetResult<StandardAccount>>> GetStandardAccountAsync(GetStandardAccountRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<StandardAccount>>>(request, "accounting", "standardAccount", "getStandardAccount");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<StandardAccount>> GetStandardAccount(GetStandardAccountRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<StandardAccount>>>(request, "accounting", "standardAccount", "getStandardAccount");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
