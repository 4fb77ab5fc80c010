/*
 * Client for the layout-role operations of the actors service, built like the other service
 * clients: each operation posts its request through the inherited IHttpSender under "actors",
 * "layoutRole" and the operation name. Async methods return the sender's task without logging;
 * synchronous methods log any exception as a warning and rethrow it. Nothing is stored beyond what
 * the WebClient base keeps.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
	internal class LayoutRoleApiServiceClient : WebClient<ILayoutRoleApiServiceAsyncClient>, ILayoutRoleApiServiceAsyncClient, ILayoutRoleApiServiceClient
	{
		public LayoutRoleApiServiceClient(WebClientConfiguration config, ILog<LayoutRoleApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, since the class itself implements the async interface.
		/// </summary>
		public override ILayoutRoleApiServiceAsyncClient Service => this;

		public Task<Response<int>> CreateLayoutRoleAsync(CreateLayoutRoleCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "layoutRole", "createLayoutRole");
			result.ConfigureAwait(false);
			return result;
		}
		/// <summary>
		/// Waits for Post to return the Response&lt;int&gt; or throw; there is no timeout or retry
		/// in this method.
		/// </summary>
		public Response<int> CreateLayoutRole(CreateLayoutRoleCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "layoutRole", "createLayoutRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Fetches one role by the key in GetLayoutRoleRequest; GetLayoutRoleByRoleId below uses a
		/// different request and operation name but the same result shape.
		/// </summary>
		public Task<Response<GetResult<LayoutRole>>> GetLayoutRoleAsync(GetLayoutRoleRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<LayoutRole>>>(request, "actors", "layoutRole", "getLayoutRole");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<LayoutRole>> GetLayoutRole(GetLayoutRoleRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<LayoutRole>>>(request, "actors", "layoutRole", "getLayoutRole");
			}
			catch (Exception ex)
			{
				// Logging before the bare throw records the failure even if a caller swallows it,
				// while keeping the original stack trace for whoever catches it.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<LayoutRole>>> GetLayoutRoleByRoleIdAsync(GetLayoutRoleByRoleIdRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<LayoutRole>>>(request, "actors", "layoutRole", "getLayoutRoleByRoleId");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<GetResult<LayoutRole>> GetLayoutRoleByRoleId(GetLayoutRoleByRoleIdRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<LayoutRole>>>(request, "actors", "layoutRole", "getLayoutRoleByRoleId");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike the other reads, the payload type is ResponseList of KeyedResult with an int key,
		/// not Response&lt;...&gt;; a change on the service side must be matched in both this
		/// method and GetLayoutRoles.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, LayoutRole>>> GetLayoutRolesAsync(GetLayoutRolesRequest request)
		{
			var result = _httpSender.PostAsync<ResponseList<KeyedResult<int, LayoutRole>>>(request, "actors", "layoutRole", "getLayoutRoles");
			result.ConfigureAwait(false);
			return result;
		}
		public ResponseList<KeyedResult<int, LayoutRole>> GetLayoutRoles(GetLayoutRolesRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int, LayoutRole>>>(request, "actors", "layoutRole", "getLayoutRoles");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Ordering returns Response&lt;Unit&gt;, so only the Response itself signals success or
		/// failure.
		/// </summary>
		public Task<Response<Unit>> OrderLayoutRolesAsync(OrderLayoutRolesCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "layoutRole", "orderLayoutRoles");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<Unit> OrderLayoutRoles(OrderLayoutRolesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "layoutRole", "orderLayoutRoles");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The sync and async update both name "updateLayoutRole"; renaming the operation means
		/// changing both strings.
		/// </summary>
		public Task<Response<Unit>> UpdateLayoutRoleAsync(UpdateLayoutRoleCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "layoutRole", "updateLayoutRole");
			result.ConfigureAwait(false);
			return result;
		}
		public Response<Unit> UpdateLayoutRole(UpdateLayoutRoleCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "layoutRole", "updateLayoutRole");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
