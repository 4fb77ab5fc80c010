/*
 * Exposes the user operations of the remote security service as HTTP POST calls, each in two
 * forms. The Async form returns the sender's task directly. The blocking form calls the sender's
 * synchronous Post, logs any exception at warning level and rethrows it. Both forms of an
 * operation pass the request object plus the same three route strings, so they reach one endpoint
 * and share one response type. The class keeps no state of its own: every method uses the logger
 * and HTTP sender from its base class, and no call depends on another having run first.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Security.Web.ServiceClients
{
	/// <summary>
	/// The base is generic over the async interface, which this class also implements, so one
	/// instance serves both that typed view and the blocking interface.
	/// </summary>
	internal class UserApiServiceClient : 
		WebClient<IUserApiServiceAsyncClient>, 
		IUserApiServiceAsyncClient, 
		IUserApiServiceClient  
	{
		/// <summary>
		/// Adds nothing beyond the base constructor. The _log and _httpSender used by every method
		/// below are members of the base class.
		/// </summary>
		public UserApiServiceClient(WebClientConfiguration config, ILog<UserApiServiceClient> log, IHttpSender httpSender) 
			: base(config, log, httpSender)
		{
		}
	    
		/// <summary>
		/// Returns this instance rather than a separate object, so calls made through the Service
		/// property land in the Async methods below.
		/// </summary>
		public override IUserApiServiceAsyncClient Service => this;

		/// <summary>
		/// Async methods have no try/catch, so a failure is not logged here. It reaches the caller
		/// through the returned task, or directly if PostAsync throws before returning one.
		/// </summary>
		public Task<Response<ChangePasswordResultCode>> ChangePasswordAsync(ChangePasswordCommand command)
		{
			// The strings, not the method name, pick the endpoint. Renaming a method leaves its
			// route unchanged, and each sync/async pair must keep identical strings.
			var task = _httpSender.PostAsync<Response<ChangePasswordResultCode>>(command, "security", "user", "changePassword");
			task.ConfigureAwait(false);

			return task;
		}

		/// <summary>
		/// Blocking counterpart of ChangePasswordAsync. The calling thread waits for the whole HTTP
		/// round trip.
		/// </summary>
		public Response<ChangePasswordResultCode> ChangePassword(ChangePasswordCommand command)
		{
			try
			{
				return _httpSender.Post<Response<ChangePasswordResultCode>>(command, "security", "user", "changePassword");
			}
			catch (Exception ex)
			{
				// ToString includes the exception type, message, stack trace and inner exceptions,
				// so the warning carries the full failure detail. Every blocking method below
				// repeats this pattern.
				_log.Warn(ex.ToString());
				// A bare throw rethrows the original exception with its stack trace intact, so
				// callers see the sender's failure, not one raised here.
				throw;
			}
		}

		/// <summary>
		/// Sent as a request rather than a command, but it travels the same POST path and comes
		/// back as a CheckSecurityCodeResult inside the Response.
		/// </summary>
		public Task<Response<CheckSecurityCodeResult>> CheckSecurityCodeForUserOnBehalfAsync(CheckSecurityCodeForUserOnBehalfRequest request)
		{
			var task = _httpSender.PostAsync<Response<CheckSecurityCodeResult>>(request, "security", "user", "checkSecurityCodeForUserOnBehalf");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<CheckSecurityCodeResult> CheckSecurityCodeForUserOnBehalf(CheckSecurityCodeForUserOnBehalfRequest request)
		{
			try
			{
				return _httpSender.Post<Response<CheckSecurityCodeResult>>(request, "security", "user", "checkSecurityCodeForUserOnBehalf");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Create and update both answer with a TrusteeReference, so callers can handle both
		/// replies with the same type.
		/// </summary>
		public Task<Response<TrusteeReference>> CreateUserAsync(CreateUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<TrusteeReference>>(command, "security", "user", "createUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<TrusteeReference> CreateUser(CreateUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<TrusteeReference>>(command, "security", "user", "createUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Delete returns a DeleteResult. Disable, enable and reset return Response&lt;Unit&gt;,
		/// with Unit as the payload type.
		/// </summary>
		public Task<Response<DeleteResult>> DeleteUserAsync(DeleteUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<DeleteResult>>(command, "security", "user", "deleteUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<DeleteResult> DeleteUser(DeleteUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResult>>(command, "security", "user", "deleteUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The command is posted as given. This client adds no filtering or extra check before
		/// sending it.
		/// </summary>
		public Task<Response<Unit>> DisableAllUsersAsync(DisableAllUsersCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "user", "disableAllUsers");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<Unit> DisableAllUsers(DisableAllUsersCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "security", "user", "disableAllUsers");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The current-user and other-user variants post to different operations but share
		/// DisableTwoFaResultCode, so one result handler can serve both.
		/// </summary>
		public Task<Response<DisableTwoFaResultCode>> DisableTwoFaForCurrentUserAsync(DisableTwoFaForCurrentUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<DisableTwoFaResultCode>>(command, "security", "user", "disableTwoFaForCurrentUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<DisableTwoFaResultCode> DisableTwoFaForCurrentUser(DisableTwoFaForCurrentUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DisableTwoFaResultCode>>(command, "security", "user", "disableTwoFaForCurrentUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<DisableTwoFaResultCode>> DisableTwoFaForOtherUserAsync(DisableTwoFaForOtherUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<DisableTwoFaResultCode>>(command, "security", "user", "disableTwoFaForOtherUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<DisableTwoFaResultCode> DisableTwoFaForOtherUser(DisableTwoFaForOtherUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DisableTwoFaResultCode>>(command, "security", "user", "disableTwoFaForOtherUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// DisableUser and EnableUser mirror each other: the same Response&lt;Unit&gt; type with
		/// different operation strings.
		/// </summary>
		public Task<Response<Unit>> DisableUserAsync(DisableUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "user", "disableUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<Unit> DisableUser(DisableUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "security", "user", "disableUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// EnableTwoFa reports an EnableTwoFaResultCode, which is a separate type from the one used
		/// by the two disable calls.
		/// </summary>
		public Task<Response<EnableTwoFaResultCode>> EnableTwoFaAsync(EnableTwoFaCommand command)
		{
			var task = _httpSender.PostAsync<Response<EnableTwoFaResultCode>>(command, "security", "user", "enableTwoFa");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<EnableTwoFaResultCode> EnableTwoFa(EnableTwoFaCommand command)
		{
			try
			{
				return _httpSender.Post<Response<EnableTwoFaResultCode>>(command, "security", "user", "enableTwoFa");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> EnableUserAsync(EnableUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "user", "enableUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<Unit> EnableUser(EnableUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "security", "user", "enableUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Read operations also use POST, with the request object as the body, exactly like the
		/// commands.
		/// </summary>
		public Task<Response<System.Collections.Generic.IList<User>>> GetAllUsersAsync(GetAllUsersRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<User>>>(request, "security", "user", "getAllUsers");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<System.Collections.Generic.IList<User>> GetAllUsers(GetAllUsersRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.IList<User>>>(request, "security", "user", "getAllUsers");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Only the request it receives is sent. This method adds nothing of its own to identify
		/// the caller.
		/// </summary>
		public Task<Response<GetCurrentUserResult>> GetCurrentUserAsync(GetCurrentUserRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetCurrentUserResult>>(request, "security", "user", "getCurrentUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<GetCurrentUserResult> GetCurrentUser(GetCurrentUserRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetCurrentUserResult>>(request, "security", "user", "getCurrentUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Single-item reads wrap the user in GetResult&lt;T&gt; inside Response&lt;T&gt;, giving
		/// two layers to unwrap. List reads such as GetAllUsers put the list directly inside
		/// Response.
		/// </summary>
		public Task<Response<GetResult<User>>> GetUserAsync(GetUserRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<User>>>(request, "security", "user", "getUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<GetResult<User>> GetUser(GetUserRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<User>>>(request, "security", "user", "getUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<UserOnBehalfReference>>> GetUserOnBehalfReferenceForUserAsync(GetUserOnBehalfReferenceForUserRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<UserOnBehalfReference>>>(request, "security", "user", "getUserOnBehalfReferenceForUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<GetResult<UserOnBehalfReference>> GetUserOnBehalfReferenceForUser(GetUserOnBehalfReferenceForUserRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<UserOnBehalfReference>>>(request, "security", "user", "getUserOnBehalfReferenceForUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns an IList of info objects, while the singular call above returns one reference
		/// wrapped in GetResult.
		/// </summary>
		public Task<Response<System.Collections.Generic.IList<UserOnBehalfReferenceInfo>>> GetUserOnBehalfReferenceInfosAsync(GetUserOnBehalfReferenceInfosRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<UserOnBehalfReferenceInfo>>>(request, "security", "user", "getUserOnBehalfReferenceInfos");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<System.Collections.Generic.IList<UserOnBehalfReferenceInfo>> GetUserOnBehalfReferenceInfos(GetUserOnBehalfReferenceInfosRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.IList<UserOnBehalfReferenceInfo>>>(request, "security", "user", "getUserOnBehalfReferenceInfos");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paging arguments travel inside GetUserPageRequest, and the reply is a UserPagedResult
		/// rather than a bare list.
		/// </summary>
		public Task<Response<UserPagedResult>> GetUserPageAsync(GetUserPageRequest request)
		{
			var task = _httpSender.PostAsync<Response<UserPagedResult>>(request, "security", "user", "getUserPage");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<UserPagedResult> GetUserPage(GetUserPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<UserPagedResult>>(request, "security", "user", "getUserPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike the Response-based calls, this method and GetUsersByNames return ResponseList of
		/// KeyedResult. Here each entry pairs an int key with a User; the by-names call uses string
		/// keys.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, User>>> GetUsersAsync(GetUsersRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, User>>>(request, "security", "user", "getUsers");
			task.ConfigureAwait(false);

			return task;
		}

		public ResponseList<KeyedResult<int, User>> GetUsers(GetUsersRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int, User>>>(request, "security", "user", "getUsers");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<ResponseList<KeyedResult<string, User>>> GetUsersByNamesAsync(GetUsersByNamesRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<string, User>>>(request, "security", "user", "getUsersByNames");
			task.ConfigureAwait(false);

			return task;
		}

		public ResponseList<KeyedResult<string, User>> GetUsersByNames(GetUsersByNamesRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<string, User>>>(request, "security", "user", "getUsersByNames");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Usage data comes in the same GetResult wrapper as GetUser.
		/// </summary>
		public Task<Response<GetResult<UserUsageModel>>> GetUserUsageAsync(GetUserUsageRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<UserUsageModel>>>(request, "security", "user", "getUserUsage");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<GetResult<UserUsageModel>> GetUserUsage(GetUserUsageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<UserUsageModel>>>(request, "security", "user", "getUserUsage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// IsEMailUnique and IsUserNameUnique share Response&lt;bool&gt; and differ only in request
		/// type and operation string.
		/// </summary>
		public Task<Response<bool>> IsEMailUniqueAsync(IsEMailUniqueRequest request)
		{
			var task = _httpSender.PostAsync<Response<bool>>(request, "security", "user", "isEMailUnique");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<bool> IsEMailUnique(IsEMailUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "security", "user", "isEMailUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<bool>> IsUserNameUniqueAsync(IsUserNameUniqueRequest request)
		{
			var task = _httpSender.PostAsync<Response<bool>>(request, "security", "user", "isUserNameUnique");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<bool> IsUserNameUnique(IsUserNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "security", "user", "isUserNameUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Names the concrete List and the fully qualified EntityDescriptor type, unlike the IList
		/// used by the other list reads.
		/// </summary>
		public Task<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.EntityDescriptor>>> LookupUsersAsync(LookupUsersRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.EntityDescriptor>>>(request, "security", "user", "lookupUsers");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.EntityDescriptor>> LookupUsers(LookupUsersRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.EntityDescriptor>>>(request, "security", "user", "lookupUsers");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts the command to resetFailedPasswordAttempts and returns only the Unit-typed
		/// Response.
		/// </summary>
		public Task<Response<Unit>> ResetFailedPasswordAttemptsAsync(ResetFailedPasswordAttemptsCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "user", "resetFailedPasswordAttempts");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<Unit> ResetFailedPasswordAttempts(ResetFailedPasswordAttemptsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "security", "user", "resetFailedPasswordAttempts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// SetPassword reuses ChangePasswordResultCode, so both password calls are checked against
		/// the same result-code type.
		/// </summary>
		public Task<Response<ChangePasswordResultCode>> SetPasswordAsync(SetPasswordCommand command)
		{
			var task = _httpSender.PostAsync<Response<ChangePasswordResultCode>>(command, "security", "user", "setPassword");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<ChangePasswordResultCode> SetPassword(SetPasswordCommand command)
		{
			try
			{
				return _httpSender.Post<Response<ChangePasswordResultCode>>(command, "security", "user", "setPassword");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<TrusteeReference>> UpdateUserAsync(UpdateUserCommand command)
		{
			var task = _httpSender.PostAsync<Response<TrusteeReference>>(command, "security", "user", "updateUser");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<TrusteeReference> UpdateUser(UpdateUserCommand command)
		{
			try
			{
				return _httpSender.Post<Response<TrusteeReference>>(command, "security", "user", "updateUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike UpdateUser, UpdateUsers returns Response&lt;Unit&gt;, so no TrusteeReference
		/// comes back.
		/// </summary>
		public Task<Response<Unit>> UpdateUsersAsync(UpdateUsersCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "user", "updateUsers");
			task.ConfigureAwait(false);

			return task;
		}

		public Response<Unit> UpdateUsers(UpdateUsersCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "security", "user", "updateUsers");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
