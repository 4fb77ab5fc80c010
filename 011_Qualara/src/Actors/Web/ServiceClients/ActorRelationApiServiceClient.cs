/*
 * Forwards each actor-relation operation to a remote service over HTTP through the injected
 * IHttpSender, and offers every operation in an asynchronous form and a blocking form. Every call
 * is sent as a POST, including reads such as the lookups and the uniqueness check. The payload is
 * the command or request object, and the call is addressed by the segments "actors",
 * "actorRelation" and an operation name. The blocking methods log any failure as a warning and
 * rethrow it. The Task-returning methods hand the sender's task back unchanged, so their failures
 * reach the caller without being logged here. The class keeps no state of its own beyond what the
 * base WebClient holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// Implements both the async and the sync client interfaces, so one instance can be registered
	/// for either. The base class is closed over the async interface.
	/// </summary>
	internal class ActorRelationApiServiceClient : WebClient<IActorRelationApiServiceAsyncClient>,
	                                             IActorRelationApiServiceAsyncClient,
	                                             IActorRelationApiServiceClient
	{
		public ActorRelationApiServiceClient(WebClientConfiguration config,
		                                   ILog<ActorRelationApiServiceClient> log,
		                                   IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance because the class itself implements the async interface that the
		/// base class exposes, so no separate proxy object is created.
		/// </summary>
		public override IActorRelationApiServiceAsyncClient Service
		{
			get { return this; }
		}

		/// <summary>
		/// Returns the sender's task directly rather than awaiting it, so nothing here runs after
		/// the response arrives. The operation name must match the one in the blocking
		/// CreateActorRelation, or the two forms would reach different endpoints.
		/// </summary>
		public Task<Response<int>> CreateActorRelationAsync(CreateActorRelationCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "actorRelation", "createActorRelation");
			result.ConfigureAwait(false);
			return result;

		}

		/// <summary>
		/// Blocks until the response is received. Any exception is logged in full at warning level
		/// and then rethrown with a bare throw, so the caller sees the original exception and its
		/// stack trace.
		/// </summary>
		public Response<int> CreateActorRelation(CreateActorRelationCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "actorRelation", "createActorRelation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The batch variant posts a single CreateActorRelationsCommand and expects a list of ints
		/// in the response, so the whole batch travels in one request.
		/// </summary>
		public Task<Response<List<int>>> CreateActorRelationsAsync(CreateActorRelationsCommand command)
		{
			var result = _httpSender.PostAsync<Response<List<int>>>(command, "actors", "actorRelation", "createActorRelations");
			result.ConfigureAwait(false);
			return result;

		}

		public Response<List<int>> CreateActorRelations(CreateActorRelationsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<List<int>>>(command, "actors", "actorRelation", "createActorRelations");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<ActorRelation>>> GetActorRelationAsync(GetActorRelationRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<ActorRelation>>>(request, "actors", "actorRelation", "getActorRelation");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<ActorRelation>> GetActorRelation(GetActorRelationRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ActorRelation>>>(request, "actors", "actorRelation", "getActorRelation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<IReadOnlyList<ActorRelation>>> GetActorRelationsByTypesAsync(GetActorRelationsByTypesRequest request)
		{
			var result = _httpSender.PostAsync<Response<IReadOnlyList<ActorRelation>>>(request, "actors", "actorRelation", "getActorRelationsByTypes");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<IReadOnlyList<ActorRelation>> GetActorRelationsByTypes(GetActorRelationsByTypesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IReadOnlyList<ActorRelation>>>(request, "actors", "actorRelation", "getActorRelationsByTypes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<bool>> IsActorRelationUniqueAsync(IsActorRelationUniqueRequest request)
		{
			var result = _httpSender.PostAsync<Response<bool>>(request, "actors", "actorRelation", "isActorRelationUnique");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<bool> IsActorRelationUnique(IsActorRelationUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "actorRelation", "isActorRelationUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> RemoveActorRelationAsync(RemoveActorRelationCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorRelation", "removeActorRelation");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<Unit> RemoveActorRelation(RemoveActorRelationCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorRelation", "removeActorRelation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateActorRelationAsync(UpdateActorRelationCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorRelation", "updateActorRelation");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<Unit> UpdateActorRelation(UpdateActorRelationCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorRelation", "updateActorRelation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
