/*
 * Forwards each incoming-email-category operation to the injected HTTP sender. Each call passes
 * the request or command object with three route segments: "communication",
 * "incomingEmailCategory" and the operation name. The reply is typed as a Response of that
 * operation's result. Every operation comes as a pair: the Async variant hands back the sender's
 * task with no error handling of its own, while the blocking variant logs any exception at warning
 * level and then rethrows it. Both members of a pair use identical segments, so renaming an
 * operation means editing both strings.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
namespace Qualara.Communication.Web.ServiceClients
{
	/// <summary>
	/// One instance serves both the async and the blocking client interfaces. The base WebClient is
	/// closed over the async interface, which is why Service can return this object itself.
	/// </summary>
	internal class IncomingEmailCategoryApiServiceClient : WebClient<IIncomingEmailCategoryApiServiceAsyncClient>, IIncomingEmailCategoryApiServiceAsyncClient, IIncomingEmailCategoryApiServiceClient
	{
		/// <summary>
		/// Only forwards configuration, the typed logger and the sender to the base, which supplies
		/// the _httpSender and _log members that every operation below relies on.
		/// </summary>
		public IncomingEmailCategoryApiServiceClient(WebClientConfiguration config, ILog<IncomingEmailCategoryApiServiceClient> log, global::Qualara.Core.Contract.WebClient.IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// No separate proxy is built: callers who reach the async interface through Service get
		/// the Async methods of this same object.
		/// </summary>
		public override IIncomingEmailCategoryApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Failures reach the caller only through the returned task and are not logged here, unlike
		/// in the blocking CreateIncomingEmailCategory.
		/// </summary>
		public Task<Response<CreateResult>> CreateIncomingEmailCategoryAsync(CreateIncomingEmailCategoryCommand command)
		{
			// The last segment is the operation name the receiving side routes on, and it must
			// stay identical to the one in the blocking variant.
			Task<Response<CreateResult>> task = _httpSender.PostAsync<Response<CreateResult>>(command, "communication", "incomingEmailCategory", "createIncomingEmailCategory");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<CreateResult> CreateIncomingEmailCategory(CreateIncomingEmailCategoryCommand command)
		{
			// The try block exists only so the failure can be logged before it propagates; the
			// return value is passed through unchanged.
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, "communication", "incomingEmailCategory", "createIncomingEmailCategory");
			}
			catch (Exception ex)
			{
				// ex.ToString() writes the exception type, message and stack trace, not just the
				// message.
				_log.Warn(ex.ToString());
				// A bare throw keeps the original exception object and its stack trace, so callers
				// catch exactly what the sender threw.
				throw;
			}
		}

		/// <summary>
		/// The result is typed as DeleteResultCode, so callers read the outcome from that code
		/// inside the Response rather than from a plain flag.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteIncomingEmailCategoryAsync(DeleteIncomingEmailCategoryCommand command)
		{
			Task<Response<DeleteResultCode>> task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "communication", "incomingEmailCategory", "deleteIncomingEmailCategory");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<DeleteResultCode> DeleteIncomingEmailCategory(DeleteIncomingEmailCategoryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, "communication", "incomingEmailCategory", "deleteIncomingEmailCategory");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Lists come back wrapped in GetListResult, whereas the single-item lookup below uses
		/// GetResult.
		/// </summary>
		public Task<Response<GetListResult<IncomingEmailCategory>>> GetAllIncomingEmailCategoriesAsync(GetAllIncomingEmailCategoriesRequest request)
		{
			Task<Response<GetListResult<IncomingEmailCategory>>> task = _httpSender.PostAsync<Response<GetListResult<IncomingEmailCategory>>>(request, "communication", "incomingEmailCategory", "getAllIncomingEmailCategories");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<GetListResult<IncomingEmailCategory>> GetAllIncomingEmailCategories(GetAllIncomingEmailCategoriesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<IncomingEmailCategory>>>(request, "communication", "incomingEmailCategory", "getAllIncomingEmailCategories");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Same route group as the list call; only the operation name and the result wrapper
		/// differ.
		/// </summary>
		public Task<Response<GetResult<IncomingEmailCategory>>> GetIncomingEmailCategoryAsync(GetIncomingEmailCategoryRequest request)
		{
			Task<Response<GetResult<IncomingEmailCategory>>> task = _httpSender.PostAsync<Response<GetResult<IncomingEmailCategory>>>(request, "communication", "incomingEmailCategory", "getIncomingEmailCategory");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<GetResult<IncomingEmailCategory>> GetIncomingEmailCategory(GetIncomingEmailCategoryRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<IncomingEmailCategory>>>(request, "communication", "incomingEmailCategory", "getIncomingEmailCategory");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paging uses its own result type, IncomingEmailCategoryPagedResult, instead of the
		/// generic list wrapper.
		/// </summary>
		public Task<Response<IncomingEmailCategoryPagedResult>> GetIncomingEmailCategoryPageAsync(GetIncomingEmailCategoryPageRequest request)
		{
			Task<Response<IncomingEmailCategoryPagedResult>> task = _httpSender.PostAsync<Response<IncomingEmailCategoryPagedResult>>(request, "communication", "incomingEmailCategory", "getIncomingEmailCategoryPage");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<IncomingEmailCategoryPagedResult> GetIncomingEmailCategoryPage(GetIncomingEmailCategoryPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IncomingEmailCategoryPagedResult>>(request, "communication", "incomingEmailCategory", "getIncomingEmailCategoryPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// A read-only check sent the same way as the commands, with its answer carried as a bool
		/// inside the Response.
		/// </summary>
		public Task<Response<bool>> IsIncomingEmailCategorySystemNameUniqueAsync(IsIncomingEmailCategorySystemNameUniqueRequest request)
		{
			Task<Response<bool>> task = _httpSender.PostAsync<Response<bool>>(request, "communication", "incomingEmailCategory", "isIncomingEmailCategorySystemNameUnique");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<bool> IsIncomingEmailCategorySystemNameUnique(IsIncomingEmailCategorySystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "communication", "incomingEmailCategory", "isIncomingEmailCategorySystemNameUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unit means the Response carries no payload beyond what Response itself holds.
		/// </summary>
		public Task<Response<Unit>> UpdateIncomingEmailCategoryAsync(UpdateIncomingEmailCategoryCommand command)
		{
			Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "communication", "incomingEmailCategory", "updateIncomingEmailCategory");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		/// <summary>
		/// Last blocking wrapper; it follows the same log-then-rethrow rule as the others.
		/// </summary>
		public Response<Unit> UpdateIncomingEmailCategory(UpdateIncomingEmailCategoryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "communication", "incomingEmailCategory", "updateIncomingEmailCategory");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
