/*
 * Fetches the mobile settings from the remote API by posting the request object to the
 * "getSaperaMobileSettings" action under "appBuilder" and "saperaMobileSettings", using the
 * inherited HTTP sender. The awaitable form lets errors pass straight to the awaiter, while the
 * blocking form logs the full exception as a warning and rethrows it.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    class SaperaMobileSettingsApiServiceClient : WebClient<ISaperaMobileSettingsApiServiceAsyncClient>, ISaperaMobileSettingsApiServiceAsyncClient, ISaperaMobileSettingsApiServiceClient
    {
        public SaperaMobileSettingsApiServiceClient(WebClientConfiguration config, ILog<SaperaMobileSettingsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {

		}

		/// <summary>
		/// Service resolves to this object, so calls made through the base's typed accessor land on
		/// the async method below.
		/// </summary>
		public override ISaperaMobileSettingsApiServiceAsyncClient Service => this;


		public Task<Response<SaperaMobileSettings>> GetSaperaMobileSettingsAsync(GetSaperaMobileSettingsRequest request)
		{
            var task = _httpSender.PostAsync<Response<SaperaMobileSettings>>(request, "appBuilder", "saperaMobileSettings", "getSaperaMobileSettings");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<SaperaMobileSettings> GetSaperaMobileSettings(GetSaperaMobileSettingsRequest request)
		{
			try
			{
			    return _httpSender.Post<Response<SaperaMobileSettings>>(request, "appBuilder", "saperaMobileSettings", "getSaperaMobileSettings");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
