/*
 * Client for the menu layout endpoints of the remote API, covering creation, removal, lookups, a
 * uniqueness check and several kinds of update. Every operation, reads included, is a POST through
 * the inherited HTTP sender, addressed by "appBuilder", "menuLayout" and an action name. Each
 * operation comes in pairs: a task-returning form that lets failures flow to the awaiter, and a
 * blocking form that writes the exception text to the warning log and rethrows it. No state is
 * kept between calls, so the methods can be called in any order.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the sync client interfaces, so one instance can serve either
    /// kind of caller.
    /// </summary>
    class MenuLayoutApiServiceClient : WebClient<IMenuLayoutApiServiceAsyncClient>, IMenuLayoutApiServiceAsyncClient, IMenuLayoutApiServiceClient
    {
        public MenuLayoutApiServiceClient(WebClientConfiguration config, ILog<MenuLayoutApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {

		}

		/// <summary>
		/// Returning this ties the base's Service property to the async members of this same
		/// object.
		/// </summary>
		public override IMenuLayoutApiServiceAsyncClient Service => this;


		public Task<Response<int>> CreateMenuLayoutAsync(CreateMenuLayoutCommand command)
		{
            // The action string must match the server's route name. It is not checked at compile
            // time, so a mismatch shows up only when the request is sent.
            var task = _httpSender.PostAsync<Response<int>>(command, "appBuilder", "menuLayout", "createMenuLayout");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<int> CreateMenuLayout(CreateMenuLayoutCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<int>>(command, "appBuilder", "menuLayout", "createMenuLayout");
			}
			catch (Exception ex)
			{
				// ex.ToString() includes the type, message, inner exceptions and stack trace, so
				// the warning holds the full detail. The bare throw then passes the original
				// exception on with its stack intact.
				_log.Warn(ex.ToString());
				throw;
			}
		}
        public Task<Response<DeleteResultCode>> DeleteMenuLayoutAsync(DeleteMenuLayoutCommand command)
		{
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "appBuilder", "menuLayout", "deleteMenuLayout");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<DeleteResultCode> DeleteMenuLayout(DeleteMenuLayoutCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<DeleteResultCode>>(command, "appBuilder", "menuLayout", "deleteMenuLayout");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// The active lookup and the general lookup below return the same
        /// GetResult&lt;MenuLayout&gt; envelope; only the request type and the action name differ.
        /// </summary>
        public Task<Response<GetResult<MenuLayout>>> GetActiveMenuLayoutAsync(GetActiveMenuLayoutRequest request)
		{
            var task = _httpSender.PostAsync<Response<GetResult<MenuLayout>>>(request, "appBuilder", "menuLayout", "getActiveMenuLayout");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<GetResult<MenuLayout>> GetActiveMenuLayout(GetActiveMenuLayoutRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<GetResult<MenuLayout>>>(request, "appBuilder", "menuLayout", "getActiveMenuLayout");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        public Task<Response<GetResult<MenuLayout>>> GetMenuLayoutAsync(GetMenuLayoutRequest request)
		{
            var task = _httpSender.PostAsync<Response<GetResult<MenuLayout>>>(request, "appBuilder", "menuLayout", "getMenuLayout");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<GetResult<MenuLayout>> GetMenuLayout(GetMenuLayoutRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<GetResult<MenuLayout>>>(request, "appBuilder", "menuLayout", "getMenuLayout");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// The list lookup returns a ResponseList rather than a Response, so callers receive a
        /// different envelope type than they do from the single-item calls.
        /// </summary>
        public Task<ResponseList<MenuLayout>> GetMenuLayoutsAsync(GetMenuLayoutsRequest request)
		{
            var task = _httpSender.PostAsync<ResponseList<MenuLayout>>(request, "appBuilder", "menuLayout", "getMenuLayouts");
            task.ConfigureAwait(false);
            return task;
		}
		
		public ResponseList<MenuLayout> GetMenuLayouts(GetMenuLayoutsRequest request)
		{
			try
			{
			    return _httpSender.Post<ResponseList<MenuLayout>>(request, "appBuilder", "menuLayout", "getMenuLayouts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// The check and any later create are two separate requests, so the answer reflects the
        /// server only at the moment of this call.
        /// </summary>
        public Task<Response<bool>> IsMenuLayoutUniqueAsync(IsMenuLayoutUniqueRequest request)
		{
            var task = _httpSender.PostAsync<Response<bool>>(request, "appBuilder", "menuLayout", "isMenuLayoutUnique");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<bool> IsMenuLayoutUnique(IsMenuLayoutUniqueRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<bool>>(request, "appBuilder", "menuLayout", "isMenuLayoutUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// There are three separate update actions: the whole layout, its active flag and its
        /// items. Each is its own request, so changing several aspects takes several calls, with
        /// nothing on the client side tying them together.
        /// </summary>
        public Task<Response<Unit>> UpdateMenuLayoutAsync(UpdateMenuLayoutCommand command)
		{
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "menuLayout", "updateMenuLayout");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<Unit> UpdateMenuLayout(UpdateMenuLayoutCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<Unit>>(command, "appBuilder", "menuLayout", "updateMenuLayout");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        public Task<Response<Unit>> UpdateMenuLayoutIsActiveAsync(UpdateMenuLayoutIsActiveCommand command)
		{
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "menuLayout", "updateMenuLayoutIsActive");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<Unit> UpdateMenuLayoutIsActive(UpdateMenuLayoutIsActiveCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<Unit>>(command, "appBuilder", "menuLayout", "updateMenuLayoutIsActive");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// Like the other pairs, this async form posts the same command to the same action as the
        /// blocking form below; the two differ only in error logging.
        /// </summary>
        public Task<Response<Unit>> UpdateMenuLayoutItemsAsync(UpdateMenuLayoutItemsCommand command)
		{
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "menuLayout", "updateMenuLayoutItems");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<Unit> UpdateMenuLayoutItems(UpdateMenuLayoutItemsCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<Unit>>(command, "appBuilder", "menuLayout", "updateMenuLayoutItems");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
