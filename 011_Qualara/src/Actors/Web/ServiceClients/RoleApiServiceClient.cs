/*
 * Client for the role operations of the actors service, covering creation, reads, a uniqueness
 * check, lookup and update, each in an async and a synchronous form. Every call posts its request
 * or command through the inherited IHttpSender with "actors", "role" and the operation name. Async
 * forms return the sender's task without logging; synchronous forms log any exception as a warning
 * and rethrow it, so callers of either form still see the failure.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// One instance serves both interfaces; the base's generic argument is the async interface that
	/// Service hands out.
	/// </summary>
	internal class RoleApiServiceClient : WebClient<IRoleApiServiceAsyncClient>, IRoleApiServiceAsyncClient, IRoleApiServiceClient
	{
		public RoleApiServiceClient(WebClientConfiguration config, ILog<RoleApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// The class answers as its own async client.
		/// </summary>
		public override IRoleApiServiceAsyncClient Service => this;

		public Task<Response<int>> CreateRoleAsync(CreateRoleCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "role", "createRole");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<int> CreateRole(CreateRoleCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "role", "createRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// GetRole and GetRoleBySystemName share the result type
		/// Response&lt;GetResult&lt;Role&gt;&gt; but differ in request type and operation name.
		/// </summary>
		public Task<Response<GetResult<Role>>> GetRoleAsync(GetRoleRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<Role>>>(request, "actors", "role", "getRole");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<Role>> GetRole(GetRoleRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<Role>>>(request, "actors", "role", "getRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<Role>>> GetRoleBySystemNameAsync(GetRoleBySystemNameRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<Role>>>(request, "actors", "role", "getRoleBySystemName");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<Role>> GetRoleBySystemName(GetRoleBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<Role>>>(request, "actors", "role", "getRoleBySystemName");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Fetches a RoleEditModel rather than a Role, through its own operation name and request
		/// type, wrapped in GetResult like the other single reads.
		/// </summary>
		public Task<Response<GetResult<RoleEditModel>>> GetRoleEditModelAsync(GetRoleEditModelRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<RoleEditModel>>>(request, "actors", "role", "getRoleEditModel");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<RoleEditModel>> GetRoleEditModel(GetRoleEditModelRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<RoleEditModel>>>(request, "actors", "role", "getRoleEditModel");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Roles come back as an IList inside Response, unlike LookupRoles, which returns a
		/// concrete List of EntityDescriptor.
		/// </summary>
		public Task<Response<IList<Role>>> GetRolesAsync(GetRolesRequest request)
		{
			var result = _httpSender.PostAsync<Response<IList<Role>>>(request, "actors", "role", "getRoles");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<IList<Role>> GetRoles(GetRolesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<Role>>>(request, "actors", "role", "getRoles");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The answer to the uniqueness check is the bool payload carried inside the Response.
		/// </summary>
		public Task<Response<bool>> IsRoleSystemNameUniqueAsync(IsRoleSystemNameUniqueRequest request)
		{
			var result = _httpSender.PostAsync<Response<bool>>(request, "actors", "role", "isRoleSystemNameUnique");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<bool> IsRoleSystemNameUnique(IsRoleSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "role", "isRoleSystemNameUnique");
			}
			catch (Exception ex)
			{
				// Logging here and then rethrowing with a bare throw keeps the original exception
				// and stack trace for the caller while still leaving a warning in the log.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<List<EntityDescriptor>>> LookupRolesAsync(LookupRolesRequest request)
		{
			var result = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "actors", "role", "lookupRoles");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<List<EntityDescriptor>> LookupRoles(LookupRolesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<EntityDescriptor>>>(request, "actors", "role", "lookupRoles");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The sync and async update must name the same operation string; changing only one would
		/// send the two forms to different operations.
		/// </summary>
		public Task<Response<Unit>> UpdateRoleAsync(UpdateRoleCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "role", "updateRole");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<Unit> UpdateRole(UpdateRoleCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "role", "updateRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
