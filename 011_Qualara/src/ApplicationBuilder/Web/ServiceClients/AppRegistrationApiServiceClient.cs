/*
 * Sends app registration commands to the remote API as POST requests through the base class's HTTP
 * sender and hands back the server's response envelope unchanged. There is an awaitable call and a
 * blocking call; only the blocking one catches, writes the full exception text at warning level
 * and rethrows.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    class AppRegistrationApiServiceClient : WebClient<IAppRegistrationApiServiceAsyncClient>, IAppRegistrationApiServiceAsyncClient, IAppRegistrationApiServiceClient
    {
        public AppRegistrationApiServiceClient(WebClientConfiguration config, ILog<AppRegistrationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {

		}

		public override IAppRegistrationApiServiceAsyncClient Service => this;


		/// <summary>
		/// Exceptions from this call are not caught here, so they reach whoever awaits the task and
		/// skip the warning log.
		/// </summary>
		public Task<Response<AppRegistrationResult>> RegisterAppAsync(RegisterAppCommand command)
		{
            var task = _httpSender.PostAsync<Response<AppRegistrationResult>>(command, "appBuilder", "appRegistration", "registerApp");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<AppRegistrationResult> RegisterApp(RegisterAppCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<AppRegistrationResult>>(command, "appBuilder", "appRegistration", "registerApp");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
