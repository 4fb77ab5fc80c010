/*
 * Fetches task priorities from the remote scheduling service by posting the request under the
 * "taskPriority" route. An async method returns the sender's task untouched, and a sync method
 * logs a failure as a warning and rethrows it.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    internal class TaskPriorityApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ITaskPriorityApiServiceAsyncClient>, ITaskPriorityApiServiceAsyncClient, ITaskPriorityApiServiceClient
    {
        public TaskPriorityApiServiceClient(WebClientConfiguration config, ILog<TaskPriorityApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }


        public override ITaskPriorityApiServiceAsyncClient Service => this;


        /// <summary>
        /// The result uses the ResponseList wrapper with items keyed by int, unlike the
        /// Response&lt;T&gt; used by the other clients, so callers unpack it differently.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, TaskPriorityEntity>>> GetTaskPrioritiesAsync(GetTaskPrioritiesRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, TaskPriorityEntity>>>(request, "scheduling", "taskPriority", "getTaskPriorities");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<KeyedResult<int, TaskPriorityEntity>> GetTaskPriorities(GetTaskPrioritiesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, TaskPriorityEntity>>>(request, "scheduling", "taskPriority", "getTaskPriorities");
            }
            catch (Exception ex)
            {
                // The warning is written before the bare throw, which rethrows the original
                // exception with its stack unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
