/*
 * Wraps the inventory communicationWorkflowMessage HTTP endpoints in a typed client where every
 * operation is a pair of methods that hand a command or request object to the injected IHttpSender
 * and get back a Response-wrapped result. Both methods of a pair pass the same three route
 * segments and the same generic result type, differing only in calling PostAsync or Post. The
 * async variants return the sender's task untouched, so failures reach whoever awaits it, while
 * the sync variants write the exception text to the warning log and rethrow it. Every operation,
 * reads included, goes out through the sender's post methods.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One instance serves both the async and the sync client interfaces, and the base WebClient is
    /// typed on the async interface, which the Service property meets by returning this same
    /// object.
    /// </summary>
    internal class CommunicationWorkflowMessageApiServiceClient : WebClient<ICommunicationWorkflowMessageApiServiceAsyncClient>, ICommunicationWorkflowMessageApiServiceAsyncClient, ICommunicationWorkflowMessageApiServiceClient
    {
        /// <summary>
        /// Keeps no state of its own; configuration, logger and sender all go to the base class,
        /// whose _log and _httpSender members every method below relies on.
        /// </summary>
        public CommunicationWorkflowMessageApiServiceClient(WebClientConfiguration config, ILog<CommunicationWorkflowMessageApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this rather than a separate proxy means any call made through Service runs the
        /// methods of this class, so editing a method here also changes that path.
        /// </summary>
        public override ICommunicationWorkflowMessageApiServiceAsyncClient Service => this;

        /// <summary>
        /// Not awaited and not wrapped in try/catch, so unlike the sync overload nothing is logged
        /// here; an exception reaches the caller on await, or directly from this call if PostAsync
        /// throws before returning a task.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> ApproveAllEnqueuedMessagesAsync(ApproveAllEnqueuedMessagesCommand command)
        {
			// These segments must stay identical to the ones in the sync overload, because both
			// methods stand for one operation and a mismatch would route only one of them
			// elsewhere.
			var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowMessage", "approveAllEnqueuedMessages" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<Unit> ApproveAllEnqueuedMessages(ApproveAllEnqueuedMessagesCommand command)
        {
			// The try block is there only to log; it neither translates nor swallows the error.
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowMessage", "approveAllEnqueuedMessages" });
			}
			catch (System.Exception e)
			{
				// ToString is used instead of Message so the exception type, any inner exceptions
				// and the stack trace all land in the warning entry.
				_log.Warn(e.ToString());
				// A bare throw rethrows the same exception with its original stack trace, whereas
				// throw e would reset the trace; without a rethrow the method would have no
				// Response to return.
				throw;
			}
		}

        /// <summary>
        /// The generic argument picks the result type the sender returns, and it has to match the
        /// sync overload's so both callers get the same ApproveAndSendMessagesResult shape.
        /// </summary>
        public System.Threading.Tasks.Task<Response<ApproveAndSendMessagesResult>> ApproveAndSendMessagesAsync(ApproveAndSendMessagesCommand command)
        {
			var result = _httpSender.PostAsync<Response<ApproveAndSendMessagesResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "approveAndSendMessages" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<ApproveAndSendMessagesResult> ApproveAndSendMessages(ApproveAndSendMessagesCommand command)
        {
			try
			{
				return _httpSender.Post<Response<ApproveAndSendMessagesResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "approveAndSendMessages" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Same pattern as ApproveAllEnqueuedMessagesAsync, but with its own command type and final
        /// route segment; only the result type Unit is shared.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> ApproveCommunicationWorkflowMessagesAsync(ApproveCommunicationWorkflowMessagesCommand command)
        {
			var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowMessage", "approveCommunicationWorkflowMessages" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<Unit> ApproveCommunicationWorkflowMessages(ApproveCommunicationWorkflowMessagesCommand command)
        {
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowMessage", "approveCommunicationWorkflowMessages" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Returns the sender's task as is, so a cancel failure is not logged by this client and
        /// shows up only when the caller awaits.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> CancelCommunicationWorkflowMessagesAsync(CancelCommunicationWorkflowMessagesCommand command)
        {
			var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowMessage", "cancelCommunicationWorkflowMessages" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<Unit> CancelCommunicationWorkflowMessages(CancelCommunicationWorkflowMessagesCommand command)
        {
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowMessage", "cancelCommunicationWorkflowMessages" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// The result type is CompleteCommunicationStepResult even though the route names
        /// completeCommunicationWorkflowMessage, so callers should read the step result shape, not
        /// a message.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CompleteCommunicationStepResult>> CompleteCommunicationWorkflowMessageAsync(CompleteCommunicationWorkflowMessageCommand command)
        {
			var result = _httpSender.PostAsync<Response<CompleteCommunicationStepResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "completeCommunicationWorkflowMessage" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<CompleteCommunicationStepResult> CompleteCommunicationWorkflowMessage(CompleteCommunicationWorkflowMessageCommand command)
        {
			try
			{
				return _httpSender.Post<Response<CompleteCommunicationStepResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "completeCommunicationWorkflowMessage" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// A read operation that still goes through PostAsync with a request object, and the
        /// customer message comes back inside GetResult within Response.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetResult<CustomerMessage>>> GetCommunicationWorkflowCustomerMessageAsync(GetCommunicationWorkflowCustomerMessageRequest request)
        {
			var result = _httpSender.PostAsync<Response<GetResult<CustomerMessage>>>(request, new[] { "inventory", "communicationWorkflowMessage", "getCommunicationWorkflowCustomerMessage" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<GetResult<CustomerMessage>> GetCommunicationWorkflowCustomerMessage(GetCommunicationWorkflowCustomerMessageRequest request)
        {
			try
			{
				return _httpSender.Post<Response<GetResult<CustomerMessage>>>(request, new[] { "inventory", "communicationWorkflowMessage", "getCommunicationWorkflowCustomerMessage" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Mirrors the customer-message read above but targets getCommunicationWorkflowMessage and
        /// yields GetResult of CommunicationWorkflowMessage.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetResult<CommunicationWorkflowMessage>>> GetCommunicationWorkflowMessageAsync(GetCommunicationWorkflowMessageRequest request)
        {
			var result = _httpSender.PostAsync<Response<GetResult<CommunicationWorkflowMessage>>>(request, new[] { "inventory", "communicationWorkflowMessage", "getCommunicationWorkflowMessage" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<GetResult<CommunicationWorkflowMessage>> GetCommunicationWorkflowMessage(GetCommunicationWorkflowMessageRequest request)
        {
			try
			{
				return _httpSender.Post<Response<GetResult<CommunicationWorkflowMessage>>>(request, new[] { "inventory", "communicationWorkflowMessage", "getCommunicationWorkflowMessage" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Paging parameters travel inside the request object; this client adds nothing and returns
        /// the page result exactly as the sender produces it.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CommunicationWorkflowMessagePageResult>> GetCommunicationWorkflowMessagesPageAsync(GetCommunicationWorkflowMessagesPageRequest request)
        {
			var result = _httpSender.PostAsync<Response<CommunicationWorkflowMessagePageResult>>(request, new[] { "inventory", "communicationWorkflowMessage", "getCommunicationWorkflowMessagesPage" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<CommunicationWorkflowMessagePageResult> GetCommunicationWorkflowMessagesPage(GetCommunicationWorkflowMessagesPageRequest request)
        {
			try
			{
				return _httpSender.Post<Response<CommunicationWorkflowMessagePageResult>>(request, new[] { "inventory", "communicationWorkflowMessage", "getCommunicationWorkflowMessagesPage" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Async recalculation call; the wrapped RecalculateProductInstanceMessagesResult is
        /// whatever the sender hands back, with no checks on this side.
        /// </summary>
        public System.Threading.Tasks.Task<Response<RecalculateProductInstanceMessagesResult>> RecalculateProductInstanceMessagesAsync(RecalculateProductInstanceMessagesCommand command)
        {
			var result = _httpSender.PostAsync<Response<RecalculateProductInstanceMessagesResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "recalculateProductInstanceMessages" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<RecalculateProductInstanceMessagesResult> RecalculateProductInstanceMessages(RecalculateProductInstanceMessagesCommand command)
        {
			try
			{
				return _httpSender.Post<Response<RecalculateProductInstanceMessagesResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "recalculateProductInstanceMessages" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Reschedule pair uses route segment rescheduleMessagesForSending, shared verbatim with
        /// the sync method below.
        /// </summary>
        public System.Threading.Tasks.Task<Response<RescheduleMessagesForSendingResult>> RescheduleMessagesForSendingAsync(RescheduleMessagesForSendingCommand command)
        {
			var result = _httpSender.PostAsync<Response<RescheduleMessagesForSendingResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "rescheduleMessagesForSending" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<RescheduleMessagesForSendingResult> RescheduleMessagesForSending(RescheduleMessagesForSendingCommand command)
        {
			try
			{
				return _httpSender.Post<Response<RescheduleMessagesForSendingResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "rescheduleMessagesForSending" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Sync of communication info is just another post here; any syncing happens behind the
        /// endpoint, not in this client.
        /// </summary>
        public System.Threading.Tasks.Task<Response<SyncWorkflowMessageCommunicationInfoResult>> SyncWorkflowMessageCommunicationInfoAsync(SyncWorkflowMessageCommunicationInfoCommand command)
        {
			var result = _httpSender.PostAsync<Response<SyncWorkflowMessageCommunicationInfoResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "syncWorkflowMessageCommunicationInfo" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<SyncWorkflowMessageCommunicationInfoResult> SyncWorkflowMessageCommunicationInfo(SyncWorkflowMessageCommunicationInfoCommand command)
        {
			try
			{
				return _httpSender.Post<Response<SyncWorkflowMessageCommunicationInfoResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "syncWorkflowMessageCommunicationInfo" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// The Try prefix changes nothing on the client side: as with every other async method,
        /// exceptions are neither caught nor logged here.
        /// </summary>
        public System.Threading.Tasks.Task<Response<UnblockCommunicationMessageResult>> TryUnblockCommunicationWorkflowMessageAsync(TryUnblockCommunicationWorkflowMessageCommand command)
        {
			var result = _httpSender.PostAsync<Response<UnblockCommunicationMessageResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "tryUnblockCommunicationWorkflowMessage" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<UnblockCommunicationMessageResult> TryUnblockCommunicationWorkflowMessage(TryUnblockCommunicationWorkflowMessageCommand command)
        {
			try
			{
				// Uses the same segments as the async variant and, like it, returns Response of
				// UnblockCommunicationMessageResult.
				return _httpSender.Post<Response<UnblockCommunicationMessageResult>>(command, new[] { "inventory", "communicationWorkflowMessage", "tryUnblockCommunicationWorkflowMessage" });
			}
			catch (System.Exception e)
			{
				// Same logging as every other sync method, so a failed unblock call leaves a
				// warning entry before propagating.
				_log.Warn(e.ToString());
				throw;
			}
		}
    }
}
