/*
 * Client for the list-settings endpoints of the remote API under the "saperaMobileListSettings"
 * segment, covering creation, a default lookup, single and list lookups, removal and update. Every
 * call is an HTTP POST through the inherited sender with the request object as its payload, and
 * the server's envelope is returned without inspection. The task-returning forms leave failures to
 * the awaiter. The blocking forms log the complete exception text as a warning and rethrow it
 * unchanged. The class holds no state, so its calls are independent of one another.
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
    /// One object satisfies the base client, the async interface and the sync interface, so both
    /// call styles share the same sender and log.
    /// </summary>
    class SaperaMobileListSettingsApiServiceClient : WebClient<ISaperaMobileListSettingsApiServiceAsyncClient>, ISaperaMobileListSettingsApiServiceAsyncClient, ISaperaMobileListSettingsApiServiceClient
    {
        public SaperaMobileListSettingsApiServiceClient(WebClientConfiguration config, ILog<SaperaMobileListSettingsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {

		}

		public override ISaperaMobileListSettingsApiServiceAsyncClient Service => this;


		/// <summary>
		/// Creation returns a CreateResult inside the envelope, unlike the update and remove
		/// commands, which return Response&lt;Unit&gt;.
		/// </summary>
		public Task<Response<CreateResult>> CreateListSettingsAsync(CreateListSettingsCommand command)
		{
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "saperaMobileListSettings", "createListSettings");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<CreateResult> CreateListSettings(CreateListSettingsCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "saperaMobileListSettings", "createListSettings");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// Default settings come back in their own result type, GetDefaultListSettingsResult,
        /// rather than the GetResult&lt;ListSettings&gt; wrapper that the single lookup further
        /// down uses.
        /// </summary>
        public Task<Response<GetDefaultListSettingsResult>> GetDefaultListSettingsAsync(GetDefaultListSettingsRequest request)
		{
            var task = _httpSender.PostAsync<Response<GetDefaultListSettingsResult>>(request, "appBuilder", "saperaMobileListSettings", "getDefaultListSettings");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<GetDefaultListSettingsResult> GetDefaultListSettings(GetDefaultListSettingsRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<GetDefaultListSettingsResult>>(request, "appBuilder", "saperaMobileListSettings", "getDefaultListSettings");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// Both forms name the same action, so renaming it means editing the async method and the
        /// blocking method together.
        /// </summary>
        public Task<Response<GetResult<ListSettings>>> GetListSettingsAsync(GetListSettingsRequest request)
		{
            var task = _httpSender.PostAsync<Response<GetResult<ListSettings>>>(request, "appBuilder", "saperaMobileListSettings", "getListSettings");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<GetResult<ListSettings>> GetListSettings(GetListSettingsRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<GetResult<ListSettings>>>(request, "appBuilder", "saperaMobileListSettings", "getListSettings");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// The list lookup returns a dedicated GetListSettingsListResult inside a plain Response.
        /// This differs from the ResponseList that the menu layout client uses for its list call.
        /// </summary>
        public Task<Response<GetListSettingsListResult>> GetListSettingsListAsync(GetListSettingsListRequest request)
		{
            var task = _httpSender.PostAsync<Response<GetListSettingsListResult>>(request, "appBuilder", "saperaMobileListSettings", "getListSettingsList");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<GetListSettingsListResult> GetListSettingsList(GetListSettingsListRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<GetListSettingsListResult>>(request, "appBuilder", "saperaMobileListSettings", "getListSettingsList");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        /// <summary>
        /// Removal goes out as a POST with the command as its body, the same as reads and creates;
        /// the verb never changes in this client.
        /// </summary>
        public Task<Response<Unit>> RemoveListSettingsAsync(RemoveListSettingsCommand command)
		{
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "saperaMobileListSettings", "removeListSettings");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<Unit> RemoveListSettings(RemoveListSettingsCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<Unit>>(command, "appBuilder", "saperaMobileListSettings", "removeListSettings");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
        public Task<Response<Unit>> UpdateListSettingsAsync(UpdateListSettingsCommand command)
		{
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "saperaMobileListSettings", "updateListSettings");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<Unit> UpdateListSettings(UpdateListSettingsCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<Unit>>(command, "appBuilder", "saperaMobileListSettings", "updateListSettings");
			}
			catch (Exception ex)
			{
				// The warning is recorded first, and the bare throw then keeps the original stack
				// trace for callers.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
