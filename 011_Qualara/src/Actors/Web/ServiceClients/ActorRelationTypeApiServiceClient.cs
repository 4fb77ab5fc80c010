/*
 * Gives callers remote access to actor-relation-type operations: creating, fetching by id or
 * system name, listing, checking system-name uniqueness and updating. Each operation posts its
 * request or command through IHttpSender to the segments "actors", "actorRelationType" and an
 * operation name. Every operation is offered twice, once as a returned task and once as a blocking
 * call. Blocking calls log a failure at warning level with the exception's full text and rethrow
 * it unchanged. Task-returning calls pass the sender's task straight through without logging.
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
	/// Whether it is resolved through the async or the sync relation-type client interface, the
	/// same instance answers both, since it implements each of them directly.
	/// </summary>
	internal class ActorRelationTypeApiServiceClient : WebClient<IActorRelationTypeApiServiceAsyncClient>,
	                                             IActorRelationTypeApiServiceAsyncClient,
	                                             IActorRelationTypeApiServiceClient
	{
		public ActorRelationTypeApiServiceClient(WebClientConfiguration config,
		                                   ILog<ActorRelationTypeApiServiceClient> log,
		                                   IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// The base WebClient obtains its service object through this property. Returning this
		/// means that calls made through Service go to the methods below.
		/// </summary>
		public override IActorRelationTypeApiServiceAsyncClient Service
		{
			get { return this; }
		}

		/// <summary>
		/// An exception thrown by PostAsync before it returns a task escapes directly, and a later
		/// failure travels inside the task. Neither path is logged here.
		/// </summary>
		public Task<Response<int>> CreateActorRelationTypeAsync(CreateActorRelationTypeCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "actorRelationType", "createActorRelationType");
			result.ConfigureAwait(false);
			return result;
		}

		/// <summary>
		/// On success the response carries an int. Any exception from Post is logged and then
		/// rethrown by the bare throw, which preserves the stack trace.
		/// </summary>
		public Response<int> CreateActorRelationType(CreateActorRelationTypeCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "actorRelationType", "createActorRelationType");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<ActorRelationType>>> GetActorRelationTypeAsync(GetActorRelationTypeRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<ActorRelationType>>>(request, "actors", "actorRelationType", "getActorRelationType");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<ActorRelationType>> GetActorRelationType(GetActorRelationTypeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ActorRelationType>>>(request, "actors", "actorRelationType", "getActorRelationType");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<ActorRelationType>>> GetActorRelationTypeBySystemNameAsync(GetActorRelationTypeBySystemNameRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<ActorRelationType>>>(request, "actors", "actorRelationType", "getActorRelationTypeBySystemName");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<ActorRelationType>> GetActorRelationTypeBySystemName(GetActorRelationTypeBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ActorRelationType>>>(request, "actors", "actorRelationType", "getActorRelationTypeBySystemName");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<ResponseList<KeyedResult<int,ActorRelationType>>> GetActorRelationTypesAsync(GetActorRelationTypesRequest request)
		{
			var result = _httpSender.PostAsync<ResponseList<KeyedResult<int,ActorRelationType>>>(request, "actors", "actorRelationType", "getActorRelationTypes");
			result.ConfigureAwait(false);
			return result;
		}

		public ResponseList<KeyedResult<int,ActorRelationType>> GetActorRelationTypes(GetActorRelationTypesRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int,ActorRelationType>>>(request, "actors", "actorRelationType", "getActorRelationTypes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The operation name here is isSystemNameRelationTypeUnique, without the Actor prefix used
		/// in the role client's equivalent check. Both forms must keep that exact string to reach
		/// the same endpoint.
		/// </summary>
		public Task<Response<bool>> IsSystemNameRelationTypeUniqueAsync(IsSystemNameRelationTypeUniqueRequest request)
		{
			var result = _httpSender.PostAsync<Response<bool>>(request, "actors", "actorRelationType", "isSystemNameRelationTypeUnique");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<bool> IsSystemNameRelationTypeUnique(IsSystemNameRelationTypeUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "actorRelationType", "isSystemNameRelationTypeUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateActorRelationTypeAsync(UpdateActorRelationTypeCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorRelationType", "updateActorRelationType");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<Unit> UpdateActorRelationType(UpdateActorRelationTypeCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorRelationType", "updateActorRelationType");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
