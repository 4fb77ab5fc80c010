/*
 * Forwards each incoming-email-inbox operation to the injected HTTP sender. The route segments are
 * "communication", "incomingEmailInbox" and the operation name, and the payload is the command or
 * request object passed in. Commands cover assigning organizational units, create, delete, update,
 * and queuing synchronisation for one inbox or for a set of organizational units. Requests cover
 * fetching by id or organizational unit, a page of inboxes, accessible unit ids, and
 * synchronisation requisitions by id. Each operation has an Async variant that returns the
 * sender's task without logging, and a blocking variant that logs exceptions as warnings before
 * rethrowing. The two variants of an operation must keep matching segment strings.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
namespace Qualara.Communication.Web.ServiceClients
{
	/// <summary>
	/// Implements the async and blocking inbox interfaces on one object; the base is closed over
	/// the async interface, and Service returns this instance.
	/// </summary>
	internal class IncomingEmailInboxApiServiceClient : WebClient<IIncomingEmailInboxApiServiceAsyncClient>, IIncomingEmailInboxApiServiceAsyncClient, IIncomingEmailInboxApiServiceClient
	{
		/// <summary>
		/// The base keeps the configuration, logger and sender; _httpSender and _log used below
		/// come from it.
		/// </summary>
		public IncomingEmailInboxApiServiceClient(WebClientConfiguration config, ILog<IncomingEmailInboxApiServiceClient> log, global::Qualara.Core.Contract.WebClient.IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning this means the async interface exposed through the base is backed by the Async
		/// methods of this class.
		/// </summary>
		public override IIncomingEmailInboxApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Errors from the sender surface only through the returned task and are not logged at this
		/// level.
		/// </summary>
		public Task<Response<Unit>> AssignOrganizationalUnitsToAccountingIncomingEmailsAsync(AssignOrganizationalUnitsToAccountingIncomingEmailsCommand command)
		{
			// The second segment, "incomingEmailInbox", groups every inbox operation, and the
			// third selects this one.
			Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "communication", "incomingEmailInbox", "assignOrganizationalUnitsToAccountingIncomingEmails");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<Unit> AssignOrganizationalUnitsToAccountingIncomingEmails(AssignOrganizationalUnitsToAccountingIncomingEmailsCommand command)
		{
			// The catch block only records the exception and rethrows it; a successful response is
			// returned untouched.
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "communication", "incomingEmailInbox", "assignOrganizationalUnitsToAccountingIncomingEmails");
			}
			catch (Exception ex)
			{
				// ex.ToString() includes the type, message, stack trace and any inner exceptions.
				_log.Warn(ex.ToString());
				// A bare throw keeps the original stack trace for callers.
				throw;
			}
		}

		/// <summary>
		/// Create returns its own CreateIncomingEmailInboxResult type rather than the generic
		/// CreateResult used for categories.
		/// </summary>
		public Task<Response<CreateIncomingEmailInboxResult>> CreateIncomingEmailInboxAsync(CreateIncomingEmailInboxCommand command)
		{
			Task<Response<CreateIncomingEmailInboxResult>> task = _httpSender.PostAsync<Response<CreateIncomingEmailInboxResult>>(command, "communication", "incomingEmailInbox", "createIncomingEmailInbox");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<CreateIncomingEmailInboxResult> CreateIncomingEmailInbox(CreateIncomingEmailInboxCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateIncomingEmailInboxResult>>(command, "communication", "incomingEmailInbox", "createIncomingEmailInbox");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Delete results are typed as DeleteResultCode, the same wrapper the category client uses.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteIncomingEmailInboxAsync(DeleteIncomingEmailInboxCommand command)
		{
			Task<Response<DeleteResultCode>> task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "communication", "incomingEmailInbox", "deleteIncomingEmailInbox");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<DeleteResultCode> DeleteIncomingEmailInbox(DeleteIncomingEmailInboxCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, "communication", "incomingEmailInbox", "deleteIncomingEmailInbox");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Queuing a single inbox sync returns an EnqueueSyncIncomingEmailInboxResult; the name
		/// says enqueue, and this client only passes along whatever reply comes back.
		/// </summary>
		public Task<Response<EnqueueSyncIncomingEmailInboxResult>> EnqueueSyncIncomingEmailInboxAsync(EnqueueSyncIncomingEmailInboxCommand command)
		{
			Task<Response<EnqueueSyncIncomingEmailInboxResult>> task = _httpSender.PostAsync<Response<EnqueueSyncIncomingEmailInboxResult>>(command, "communication", "incomingEmailInbox", "enqueueSyncIncomingEmailInbox");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<EnqueueSyncIncomingEmailInboxResult> EnqueueSyncIncomingEmailInbox(EnqueueSyncIncomingEmailInboxCommand command)
		{
			try
			{
				return _httpSender.Post<Response<EnqueueSyncIncomingEmailInboxResult>>(command, "communication", "incomingEmailInbox", "enqueueSyncIncomingEmailInbox");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The bulk counterpart of the single-inbox enqueue takes organizational units in its
		/// command and returns its own result type.
		/// </summary>
		public Task<Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult>> EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsAsync(EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsCommand command)
		{
			Task<Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult>> task = _httpSender.PostAsync<Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult>>(command, "communication", "incomingEmailInbox", "enqueueSyncIncomingEmailInboxesByOrganizationalUnits");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult> EnqueueSyncIncomingEmailInboxesByOrganizationalUnits(EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult>>(command, "communication", "incomingEmailInbox", "enqueueSyncIncomingEmailInboxesByOrganizationalUnits");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The reply is a plain list of int ids wrapped in Response; the request object is sent
		/// as-is.
		/// </summary>
		public Task<Response<IList<int>>> GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesAsync(GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesRequest request)
		{
			Task<Response<IList<int>>> task = _httpSender.PostAsync<Response<IList<int>>>(request, "communication", "incomingEmailInbox", "getAccessibleOrganizationalUnitIdsWithIncomingEmailInboxes");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<IList<int>> GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxes(GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<int>>>(request, "communication", "incomingEmailInbox", "getAccessibleOrganizationalUnitIdsWithIncomingEmailInboxes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Fetching by id and by organizational unit share the same
		/// GetResult&lt;IncomingEmailInbox&gt; reply type and differ only in request type and
		/// operation name.
		/// </summary>
		public Task<Response<GetResult<IncomingEmailInbox>>> GetIncomingEmailInboxAsync(GetIncomingEmailInboxRequest request)
		{
			Task<Response<GetResult<IncomingEmailInbox>>> task = _httpSender.PostAsync<Response<GetResult<IncomingEmailInbox>>>(request, "communication", "incomingEmailInbox", "getIncomingEmailInbox");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<GetResult<IncomingEmailInbox>> GetIncomingEmailInbox(GetIncomingEmailInboxRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<IncomingEmailInbox>>>(request, "communication", "incomingEmailInbox", "getIncomingEmailInbox");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Uses the operation name "getIncomingEmailInboxByOrganizationalUnit", which must match
		/// exactly in the blocking variant below.
		/// </summary>
		public Task<Response<GetResult<IncomingEmailInbox>>> GetIncomingEmailInboxByOrganizationalUnitAsync(GetIncomingEmailInboxByOrganizationalUnitRequest request)
		{
			Task<Response<GetResult<IncomingEmailInbox>>> task = _httpSender.PostAsync<Response<GetResult<IncomingEmailInbox>>>(request, "communication", "incomingEmailInbox", "getIncomingEmailInboxByOrganizationalUnit");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<GetResult<IncomingEmailInbox>> GetIncomingEmailInboxByOrganizationalUnit(GetIncomingEmailInboxByOrganizationalUnitRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<IncomingEmailInbox>>>(request, "communication", "incomingEmailInbox", "getIncomingEmailInboxByOrganizationalUnit");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The page result type here is IncomingEmailInboxPageResult, named differently from the
		/// category client's PagedResult type.
		/// </summary>
		public Task<Response<IncomingEmailInboxPageResult>> GetIncomingEmailInboxPageAsync(GetIncomingEmailInboxPageRequest request)
		{
			Task<Response<IncomingEmailInboxPageResult>> task = _httpSender.PostAsync<Response<IncomingEmailInboxPageResult>>(request, "communication", "incomingEmailInbox", "getIncomingEmailInboxPage");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<IncomingEmailInboxPageResult> GetIncomingEmailInboxPage(GetIncomingEmailInboxPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IncomingEmailInboxPageResult>>(request, "communication", "incomingEmailInbox", "getIncomingEmailInboxPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Each returned item pairs an int key with a SynchronizeIncomingEmailsRequisition through
		/// KeyedResult, so callers can match results to the ids they asked for.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>>> GetSynchronizeIncomingEmailsRequisitionsByIdsAsync(GetSynchronizeIncomingEmailsRequisitionsByIdsRequest request)
		{
			Task<Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>>> task = _httpSender.PostAsync<Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>>>(request, "communication", "incomingEmailInbox", "getSynchronizeIncomingEmailsRequisitionsByIds");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>> GetSynchronizeIncomingEmailsRequisitionsByIds(GetSynchronizeIncomingEmailsRequisitionsByIdsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, SynchronizeIncomingEmailsRequisition>>>>(request, "communication", "incomingEmailInbox", "getSynchronizeIncomingEmailsRequisitionsByIds");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Update returns Response&lt;Unit&gt;, which carries no data beyond the Response wrapper
		/// itself.
		/// </summary>
		public Task<Response<Unit>> UpdateIncomingEmailInboxAsync(UpdateIncomingEmailInboxCommand command)
		{
			Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "communication", "incomingEmailInbox", "updateIncomingEmailInbox");
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		/// <summary>
		/// Last blocking wrapper; like every other blocking method here, it logs at warning level
		/// and rethrows.
		/// </summary>
		public Response<Unit> UpdateIncomingEmailInbox(UpdateIncomingEmailInboxCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "communication", "incomingEmailInbox", "updateIncomingEmailInbox");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
