/*
 * Sends actor-relation-role operations to a remote service through the injected IHttpSender. Each
 * operation has a Task-returning form and a blocking form, and both use the same endpoint
 * segments: "actors", "actorRelationRole" and an operation name. All operations go out as POST
 * with the request or command as the body, including the lookups by id or system name, the list
 * query and the system-name uniqueness check. The blocking forms wrap the send in a try block that
 * logs the whole exception as a warning before rethrowing it. The asynchronous forms return the
 * sender's task as is and do no logging.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// Serves as both the async and the sync role client. The base WebClient is typed on the async
	/// interface, which Service satisfies by returning this.
	/// </summary>
	internal class ActorRelationRoleApiServiceClient : WebClient<IActorRelationRoleApiServiceAsyncClient>,
	                                             IActorRelationRoleApiServiceAsyncClient,
	                                             IActorRelationRoleApiServiceClient
	{
		public ActorRelationRoleApiServiceClient(WebClientConfiguration config,
		                                   ILog<ActorRelationRoleApiServiceClient> log,
		                                   IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		public override IActorRelationRoleApiServiceAsyncClient Service
		{
			get { return this; }
		}

		/// <summary>
		/// Hands back the task from PostAsync without awaiting it, so any failure is observed only
		/// when the caller awaits the task.
		/// </summary>
		public Task<Response<int>> CreateActorRelationRoleAsync(CreateActorRelationRoleCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "actorRelationRole", "createActorRelationRole");
			result.ConfigureAwait(false);
			return result;
		}

		/// <summary>
		/// Rethrowing with a bare throw keeps the original stack trace after the warning is logged.
		/// Removing the catch would drop the log entry but would not change what the caller
		/// receives.
		/// </summary>
		public Response<int> CreateActorRelationRole(CreateActorRelationRoleCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "actorRelationRole", "createActorRelationRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<ActorRelationRole>>> GetActorRelationRoleAsync(GetActorRelationRoleRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<ActorRelationRole>>>(request, "actors", "actorRelationRole", "getActorRelationRole");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<ActorRelationRole>> GetActorRelationRole(GetActorRelationRoleRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ActorRelationRole>>>(request, "actors", "actorRelationRole", "getActorRelationRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<ActorRelationRole>>> GetActorRelationRoleBySystemNameAsync(GetActorRelationRoleBySystemNameRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<ActorRelationRole>>>(request, "actors", "actorRelationRole", "getActorRelationRoleBySystemName");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<ActorRelationRole>> GetActorRelationRoleBySystemName(GetActorRelationRoleBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ActorRelationRole>>>(request, "actors", "actorRelationRole", "getActorRelationRoleBySystemName");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The list query returns a ResponseList of KeyedResult entries keyed by int, rather than a
		/// Response wrapper. The blocking GetActorRelationRoles uses the same type argument and the
		/// same segments, so both forms expect an identical response shape.
		/// </summary>
		public Task<ResponseList<KeyedResult<int,ActorRelationRole>>> GetActorRelationRolesAsync(GetActorRelationRolesRequest request)
		{
			var result = _httpSender.PostAsync<ResponseList<KeyedResult<int,ActorRelationRole>>>(request, "actors", "actorRelationRole", "getActorRelationRoles");
			result.ConfigureAwait(false);
			return result;
		}

		public ResponseList<KeyedResult<int,ActorRelationRole>> GetActorRelationRoles(GetActorRelationRolesRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int,ActorRelationRole>>>(request, "actors", "actorRelationRole", "getActorRelationRoles");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<bool>> IsSystemNameActorRelationRoleUniqueAsync(IsSystemNameActorRelationRoleUniqueRequest request)
		{
			var result = _httpSender.PostAsync<Response<bool>>(request, "actors", "actorRelationRole", "isSystemNameActorRelationRoleUnique");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<bool> IsSystemNameActorRelationRoleUnique(IsSystemNameActorRelationRoleUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "actorRelationRole", "isSystemNameActorRelationRoleUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateActorRelationRoleAsync(UpdateActorRelationRoleCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorRelationRole", "updateActorRelationRole");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<Unit> UpdateActorRelationRole(UpdateActorRelationRoleCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorRelationRole", "updateActorRelationRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
