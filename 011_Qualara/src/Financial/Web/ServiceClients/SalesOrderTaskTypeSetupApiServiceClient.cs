/*
 * Gives callers create, read, list, update and delete access to sales order task type setups over
 * HTTP, with each operation in a blocking and a task-returning form. Both forms of an operation
 * POST the same command or request object through _httpSender, addressed by "financial",
 * "salesOrderTaskTypeSetup" and the operation name. They differ only in how they handle failure:
 * the blocking form writes the exception text as a warning before rethrowing, and the task form
 * returns the sender's task untouched. Results come back in the sender's Response wrapper and are
 * neither inspected nor reshaped here.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
	internal class SalesOrderTaskTypeSetupApiServiceClient : WebClient<ISalesOrderTaskTypeSetupApiServiceAsyncClient>, ISalesOrderTaskTypeSetupApiServiceAsyncClient, ISalesOrderTaskTypeSetupApiServiceClient
	{
		public SalesOrderTaskTypeSetupApiServiceClient(WebClientConfiguration config, ILog<SalesOrderTaskTypeSetupApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Service resolves to this same object, so the async interface and the blocking one share
		/// a single sender and a single log.
		/// </summary>
		public override ISalesOrderTaskTypeSetupApiServiceAsyncClient Service { get { return this; } }

		public Task<Response<CreateResult>> CreateSalesOrderTaskTypeSetupAsync(CreateSalesOrderTaskTypeSetupCommand command)
		{
			var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesOrderTaskTypeSetup", "createSalesOrderTaskTypeSetup");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CreateResult> CreateSalesOrderTaskTypeSetup(CreateSalesOrderTaskTypeSetupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesOrderTaskTypeSetup", "createSalesOrderTaskTypeSetup");
			}
			catch (Exception e)
			{
				// Only the blocking path logs. The exception is then rethrown with throw; so its
				// original stack trace survives.
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> DeleteSalesOrderTaskTypeSetupAsync(DeleteSalesOrderTaskTypeSetupCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderTaskTypeSetup", "deleteSalesOrderTaskTypeSetup");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> DeleteSalesOrderTaskTypeSetup(DeleteSalesOrderTaskTypeSetupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderTaskTypeSetup", "deleteSalesOrderTaskTypeSetup");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Read operations take request objects and write operations take commands, but both kinds
		/// are sent with PostAsync or Post.
		/// </summary>
		public Task<Response<GetResult<SalesOrderTaskTypeSetup>>> GetSalesOrderTaskTypeSetupAsync(GetSalesOrderTaskTypeSetupRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<SalesOrderTaskTypeSetup>>>(request, "financial", "salesOrderTaskTypeSetup", "getSalesOrderTaskTypeSetup");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<SalesOrderTaskTypeSetup>> GetSalesOrderTaskTypeSetup(GetSalesOrderTaskTypeSetupRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<SalesOrderTaskTypeSetup>>>(request, "financial", "salesOrderTaskTypeSetup", "getSalesOrderTaskTypeSetup");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The list call yields KeyedResult entries with an int key, while the single get wraps one
		/// setup in GetResult.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, SalesOrderTaskTypeSetup>>>> GetSalesOrderTaskTypeSetupsAsync(GetSalesOrderTaskTypeSetupsRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, SalesOrderTaskTypeSetup>>>>(request, "financial", "salesOrderTaskTypeSetup", "getSalesOrderTaskTypeSetups");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<KeyedResult<int, SalesOrderTaskTypeSetup>>> GetSalesOrderTaskTypeSetups(GetSalesOrderTaskTypeSetupsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, SalesOrderTaskTypeSetup>>>>(request, "financial", "salesOrderTaskTypeSetup", "getSalesOrderTaskTypeSetups");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateSalesOrderTaskTypeSetupAsync(UpdateSalesOrderTaskTypeSetupCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderTaskTypeSetup", "updateSalesOrderTaskTypeSetup");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// This follows the same pattern as the other blocking methods: a failure in Post is logged
		/// as a warning and rethrown, and is never turned into a Response.
		/// </summary>
		public Response<Unit> UpdateSalesOrderTaskTypeSetup(UpdateSalesOrderTaskTypeSetupCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderTaskTypeSetup", "updateSalesOrderTaskTypeSetup");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

	}
}
