/*
 * Sends three role grid layout operations as HTTP POSTs through the base class's IHttpSender:
 * create a column, read a layout by role id, and update a column. The segments are "actors" and
 * "roleGridLayout", followed by the operation name. The async forms return the sender's task
 * unawaited with no logging. The sync forms log any exception as a warning and rethrow it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	internal class RoleGridLayoutApiServiceClient : WebClient<IRoleGridLayoutApiServiceAsyncClient>, IRoleGridLayoutApiServiceAsyncClient, IRoleGridLayoutApiServiceClient
	{
		public RoleGridLayoutApiServiceClient(WebClientConfiguration config, ILog<RoleGridLayoutApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		public override IRoleGridLayoutApiServiceAsyncClient Service => this;


		#region IRoleGridLayoutApiServiceAsyncClient
		/// <summary>
		/// The create and update operations both return Response&lt;Unit&gt;. Only the layout read
		/// returns data, as GetResult&lt;RoleGridLayout&gt;.
		/// </summary>
		public Task<Response<Unit>> CreateActorGridColumnAsync(CreateActorGridColumnCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "roleGridLayout", "createActorGridColumn");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<GetResult<RoleGridLayout>>> GetRoleGridLayoutByRoleIdAsync(GetRoleGridLayoutByRoleIdRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<RoleGridLayout>>>(request, "actors", "roleGridLayout", "getRoleGridLayoutByRoleId");
			task.ConfigureAwait(false);
			return task;
		}

		public Task<Response<Unit>> UpdateActorGridColumnAsync(UpdateActorGridColumnCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "roleGridLayout", "updateActorGridColumn");
			task.ConfigureAwait(false);
			return task;
		}
		#endregion

		#region IRoleGridLayoutApiServiceClient

		/// <summary>
		/// Blocks on Post. On failure, the exception is logged and rethrown unchanged, so callers
		/// handle errors exactly as they would without this wrapper.
		/// </summary>
		public Response<Unit> CreateActorGridColumn(CreateActorGridColumnCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "roleGridLayout", "createActorGridColumn");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<GetResult<RoleGridLayout>> GetRoleGridLayoutByRoleId(GetRoleGridLayoutByRoleIdRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<RoleGridLayout>>>(request, "actors", "roleGridLayout", "getRoleGridLayoutByRoleId");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Response<Unit> UpdateActorGridColumn(UpdateActorGridColumnCommand command)
		{
			try
			{
				// This uses the same "updateActorGridColumn" segment as
				// UpdateActorGridColumnAsync. Edit both together.
				return _httpSender.Post<Response<Unit>>(command, "actors", "roleGridLayout", "updateActorGridColumn");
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
