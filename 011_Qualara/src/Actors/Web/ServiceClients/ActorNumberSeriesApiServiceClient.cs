/*
 * Sends the actor number-series operations to a remote API, each as an HTTP POST through the
 * injected IHttpSender, with the command or request object passed on as given. Every operation has
 * an async form and a sync form, and both forms use the same segments: "actors",
 * "actorNumberSeries" and an operation name such as "createNumberSeries". The async forms hand
 * back the sender's task without awaiting it, so any failure reaches whoever awaits it and is not
 * logged here. The sync forms call the blocking Post, log any exception as a warning and rethrow
 * it. The class keeps no state of its own between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// One object implements both the async and the sync client interface. The generic argument of
	/// WebClient is the async interface, and Service below supplies it.
	/// </summary>
	internal class ActorNumberSeriesApiServiceClient : WebClient<IActorNumberSeriesApiServiceAsyncClient>, IActorNumberSeriesApiServiceAsyncClient, IActorNumberSeriesApiServiceClient
	{
		/// <summary>
		/// The parameters go straight to the base constructor. _httpSender and _log, used by every
		/// method below, are base members, not fields declared in this class.
		/// </summary>
		public ActorNumberSeriesApiServiceClient(WebClientConfiguration config, ILog<ActorNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this same instance, because the class implements the async interface itself
		/// rather than wrapping another object.
		/// </summary>
		public override IActorNumberSeriesApiServiceAsyncClient Service => this;


		#region IActorNumberSeriesApiServiceAsyncClient
		/// <summary>
		/// Returns the sender's task as it is, so exceptions thrown while the request runs appear
		/// only when the caller awaits it. If you change the "createNumberSeries" segment, change
		/// it in CreateNumberSeries below too, so the two forms stay on one operation.
		/// </summary>
		public Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command)
		{
			var task = _httpSender.PostAsync<Response<int>>(command, "actors", "actorNumberSeries", "createNumberSeries");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<List<Qualara.Core.Contract.Api.NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request)
		{
			var task = _httpSender.PostAsync<Response<List<Qualara.Core.Contract.Api.NumberSeriesModel>>>(request, "actors", "actorNumberSeries", "getAllNumberSeriesModels");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// This client caches nothing, so every call sends a new request, and two calls give
		/// whatever two values the remote side returns.
		/// </summary>
		public Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request)
		{
			var task = _httpSender.PostAsync<Response<int>>(request, "actors", "actorNumberSeries", "getNextNumberSeriesValue");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request)
		{
			var task = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, "actors", "actorNumberSeries", "getNumberSeriesDefinedLevels");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// The sender is asked for exactly this nested response type. If you edit the type here,
		/// make the same edit in the sync GetNumberSeriesEntitiesByOrganizationalUnit.
		/// </summary>
		public Task<Response<GetResult<ListInheritanceRecordModel<Qualara.Core.Contract.Api.NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<Qualara.Core.Contract.Api.NumberSeriesEntity>>>>(request, "actors", "actorNumberSeries", "getNumberSeriesEntitiesByOrganizationalUnit");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorNumberSeries", "propagateNumberSeriesToChildLevels");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorNumberSeries", "resetNumberSeriesDefinedOnCurrentLevel");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorNumberSeries", "updateNumberSeries");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorNumberSeries", "useNumberSeriesFromBaseLevel");
			task.ConfigureAwait(false);
			return task;
		}
		#endregion

		#region IActorNumberSeriesApiServiceClient

		/// <summary>
		/// Post blocks the calling thread until the sender returns or throws.
		/// </summary>
		public Response<int> CreateNumberSeries(CreateNumberSeriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "actorNumberSeries", "createNumberSeries");
			}
			catch (System.Exception ex)
			{
				// ex.ToString() logs the exception type, message, stack trace and inner
				// exceptions, not just the message.
				_log.Warn(ex.ToString());
				// A bare throw rethrows the same exception object with its original stack trace.
				// The caller still sees the failure; logging here does not swallow it.
				throw;
			}
		}

		public Response<List<Qualara.Core.Contract.Api.NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<Qualara.Core.Contract.Api.NumberSeriesModel>>>(request, "actors", "actorNumberSeries", "getAllNumberSeriesModels");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<int>>(request, "actors", "actorNumberSeries", "getNextNumberSeriesValue");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<DefinedLevelsInfo>>(request, "actors", "actorNumberSeries", "getNumberSeriesDefinedLevels");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<GetResult<ListInheritanceRecordModel<Qualara.Core.Contract.Api.NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<Qualara.Core.Contract.Api.NumberSeriesEntity>>>>(request, "actors", "actorNumberSeries", "getNumberSeriesEntitiesByOrganizationalUnit");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorNumberSeries", "propagateNumberSeriesToChildLevels");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorNumberSeries", "resetNumberSeriesDefinedOnCurrentLevel");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorNumberSeries", "updateNumberSeries");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "actorNumberSeries", "useNumberSeriesFromBaseLevel");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
		#endregion
	}
}
