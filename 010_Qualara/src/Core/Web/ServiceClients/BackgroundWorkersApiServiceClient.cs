/*
 * Exposes the background workers status query as a typed client: each call hands the request and
 * three fixed strings to the injected HTTP sender and returns the typed Response it yields. The
 * blocking variant logs any failure as a warning and rethrows it, while the Task variant returns
 * the sender's task untouched.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Workers;

namespace Qualara.Core.Web.ServiceClients
{
    internal class BackgroundWorkersApiServiceClient :
        WebClient<IBackgroundWorkersApiService>,
        IBackgroundWorkersApiService
    {
        public BackgroundWorkersApiServiceClient(
            WebClientConfiguration config, 
            ILog<BackgroundWorkersApiServiceClient> log, 
            IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }
        public override IBackgroundWorkersApiService Service => this;
        public Task<Response<BackgroundWorkersStatusResult>> GetBackgroundWorkersStatusAsync(GetBackgroundWorkersStatusRequest request)
        {
            var task = _httpSender.PostAsync<Response<BackgroundWorkersStatusResult>>(request, "gateway", "backgroundWorkers", "getBackgroundWorkersStatus");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Passes exactly the same arguments as the Task variant, and `throw;` keeps the original
        /// stack trace after the warning is written.
        /// </summary>
        public Response<BackgroundWorkersStatusResult> GetBackgroundWorkersStatus(GetBackgroundWorkersStatusRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BackgroundWorkersStatusResult>>(request, "gateway", "backgroundWorkers", "getBackgroundWorkersStatus");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
