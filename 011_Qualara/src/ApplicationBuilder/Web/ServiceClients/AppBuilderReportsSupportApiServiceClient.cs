/*
 * Forwards the create-reports-database-user command to the remote API through the shared HTTP
 * sender. It offers a task-returning form and a blocking form, and only the blocking form logs a
 * failure as a warning before rethrowing it. The class keeps no state of its own; the sender and
 * the log both come from the WebClient base.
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
    class AppBuilderReportsSupportApiServiceClient : WebClient<IAppBuilderReportsSupportApiServiceAsyncClient>, IAppBuilderReportsSupportApiServiceAsyncClient, IAppBuilderReportsSupportApiServiceClient
    {
        public AppBuilderReportsSupportApiServiceClient(WebClientConfiguration config, ILog<AppBuilderReportsSupportApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {

		}

		/// <summary>
		/// Service returns this instance, so code that goes through the base's typed Service
		/// property reaches the async method below on the same object.
		/// </summary>
		public override IAppBuilderReportsSupportApiServiceAsyncClient Service => this;


		public Task<Response<Unit>> CreateReportsDbUserAsync(CreateReportsDbUserCommand command)
		{
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "appBuilderReportsSupport", "createReportsDbUser");
            task.ConfigureAwait(false);
            return task;
		}
		
		public Response<Unit> CreateReportsDbUser(CreateReportsDbUserCommand command)
		{
			try
			{
			    return _httpSender.Post<Response<Unit>>(command, "appBuilder", "appBuilderReportsSupport", "createReportsDbUser");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
