/*
 * Wraps the financial general-task endpoints as a typed client. Each operation comes in two forms:
 * an async method that returns the sender's pending task as is, and a blocking method that posts
 * the same payload to the same route, logs any exception as a warning and rethrows it. Reads and
 * updates alike go out as POST calls through the sender held by the WebClient base. They are
 * routed on "financial", "generalTask" and the operation name.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class GeneralTaskApiServiceClient : WebClient<IGeneralTaskApiServiceAsyncClient>,
        IGeneralTaskApiServiceAsyncClient, IGeneralTaskApiServiceClient
    {
        public GeneralTaskApiServiceClient(WebClientConfiguration config, ILog<GeneralTaskApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance as the async contract the base is typed on, since the class
        /// implements that interface itself.
        /// </summary>
        public override IGeneralTaskApiServiceAsyncClient Service => this;

        public Task<Response<GetListResult<GeneralTask>>> GetGeneralTasksAsync(GetGeneralTasksRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetListResult<GeneralTask>>>(request, "financial", "generalTask",
                "getGeneralTasks");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<GetListResult<GeneralTask>> GetGeneralTasks(GetGeneralTasksRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<GeneralTask>>>(request, "financial", "generalTask",
                    "getGeneralTasks");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() records the exception type, message and stack trace. The bare
                // throw then rethrows the same exception with its original stack intact.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateGeneralTasksAsync(UpdateGeneralTasksCommand command)
        {
            var ret = _httpSender.PostAsync<Response<Unit>>(command, "financial", "generalTask",
                "updateGeneralTasks");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<Unit> UpdateGeneralTasks(UpdateGeneralTasksCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "generalTask",
                    "updateGeneralTasks");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
