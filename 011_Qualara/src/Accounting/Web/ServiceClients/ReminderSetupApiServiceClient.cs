/*
 * Wraps the two remote reminder-setup operations, each as an awaitable and a blocking method
 * posting to "accounting", "reminderSetup" and the operation name. One is a read that returns the
 * ReminderSetup inside GetResult, and the other is an update command with a Unit result.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class ReminderSetupApiServiceClient : WebClient<IReminderSetupApiServiceAsyncClient>, IReminderSetupApiServiceAsyncClient, IReminderSetupApiServiceClient
    {
        public ReminderSetupApiServiceClient(WebClientConfiguration config, ILog<ReminderSetupApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }
        
        /// <summary>
        /// Returning the instance itself lets the base class expose these methods as its async
        /// service.
        /// </summary>
        public override IReminderSetupApiServiceAsyncClient Service => this;
        
        public Task<Response<GetResult<ReminderSetup>>> GetReminderSetupAsync(GetReminderSetupRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ReminderSetup>>>(request, "accounting", "reminderSetup", "getReminderSetup");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<ReminderSetup>> GetReminderSetup(GetReminderSetupRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<ReminderSetup>>>(request, "accounting", "reminderSetup", "getReminderSetup"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
        
        public Task<Response<Unit>> UpdateReminderSetupAsync(UpdateReminderSetupCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "reminderSetup", "updateReminderSetup");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Only the blocking methods catch: the exception text goes to the log as a warning, and
        /// the bare throw passes the original exception on. An update failure is never swallowed
        /// here.
        /// </summary>
        public Response<Unit> UpdateReminderSetup(UpdateReminderSetupCommand command)
        {
            try { return _httpSender.Post<Response<Unit>>(command, "accounting", "reminderSetup", "updateReminderSetup"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
