/*
 * Wraps task-type operations as HTTP POST calls through the injected IHttpSender. Each operation
 * has a synchronous method and a Task-returning method, and both post the same request or command
 * object with the same three string arguments and the same response type. They differ only in
 * blocking and in error handling: the synchronous methods log the whole exception as a warning and
 * rethrow it, while the asynchronous ones return the sender's task directly without awaiting or
 * catching. The Service property hands the base class this same instance as its async client.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and sync client interfaces. The async interface is also
    /// the type argument of WebClient, which is why Service can return this.
    /// </summary>
    internal class TaskTypeApiServiceClient
        : WebClient<ITaskTypeApiServiceAsyncClient>, ITaskTypeApiServiceAsyncClient, ITaskTypeApiServiceClient
    {
        /// <summary>
        /// The three dependencies go to the base unchanged. The _httpSender and _log members used
        /// by every method below are declared in the base, and nothing in this class reassigns
        /// them.
        /// </summary>
        public TaskTypeApiServiceClient(WebClientConfiguration config, ILog<TaskTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this instead of a separate object means any base-class call through Service
        /// lands in the async methods of this same class.
        /// </summary>
        public override ITaskTypeApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// There is no try/catch here, so nothing is logged on failure. An exception thrown by
        /// PostAsync itself, or a fault in the returned task, reaches the caller untouched.
        /// </summary>
        public Task<Response<TaskTypeArchiveResultCode>> ArchiveTaskTypeAsync(ArchiveTaskTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<TaskTypeArchiveResultCode>>(command, "scheduling", "taskType", "archiveTaskType");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This method blocks until Post returns. It mirrors ArchiveTaskTypeAsync argument for
        /// argument, so renaming the operation string or changing the response type means editing
        /// both methods.
        /// </summary>
        public Response<TaskTypeArchiveResultCode> ArchiveTaskType(ArchiveTaskTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<TaskTypeArchiveResultCode>>(command, "scheduling", "taskType", "archiveTaskType");
            }
            catch (System.Exception e)
            {
                // e.ToString() writes the exception type, message, stack trace and any inner
                // exceptions, not just the message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception object with its stack trace intact. The
                // failure therefore shows up both in the warning log and at the caller.
                throw;
            }
        }

        /// <summary>
        /// The generic argument is the only place the expected result type is stated. Both create
        /// methods name Response&lt;int&gt; and must be kept in step.
        /// </summary>
        public Task<Response<int>> CreateTaskTypeAsync(CreateTaskTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "scheduling", "taskType", "createTaskType");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateTaskType(CreateTaskTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "scheduling", "taskType", "createTaskType");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetTaskType and GetTaskTypeBySystemName share the
        /// Response&lt;GetResult&lt;TaskType&gt;&gt; result shape. Only the request type and the
        /// final string argument tell them apart.
        /// </summary>
        public Task<Response<GetResult<TaskType>>> GetTaskTypeAsync(GetTaskTypeRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<TaskType>>>(request, "scheduling", "taskType", "getTaskType");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<TaskType>> GetTaskType(GetTaskTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<TaskType>>>(request, "scheduling", "taskType", "getTaskType");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<TaskType>>> GetTaskTypeBySystemNameAsync(GetTaskTypeBySystemNameRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<TaskType>>>(request, "scheduling", "taskType", "getTaskTypeBySystemName");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<TaskType>> GetTaskTypeBySystemName(GetTaskTypeBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<TaskType>>>(request, "scheduling", "taskType", "getTaskTypeBySystemName");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// A plain list of task types comes back inside Response, whereas the system-names lookup
        /// below uses a ResponseList of keyed entries. Callers handle the two result shapes
        /// differently.
        /// </summary>
        public Task<Response<IReadOnlyList<TaskType>>> GetTaskTypesAsync(GetTaskTypesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<TaskType>>>(request, "scheduling", "taskType", "getTaskTypes");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IReadOnlyList<TaskType>> GetTaskTypes(GetTaskTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<TaskType>>>(request, "scheduling", "taskType", "getTaskTypes");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each result entry is a KeyedResult carrying a string key next to its TaskType, inside
        /// ResponseList rather than Response.
        /// </summary>
        public Task<ResponseList<KeyedResult<string, TaskType>>> GetTaskTypesBySystemNamesAsync(GetTaskTypesBySystemNamesRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<string, TaskType>>>(request, "scheduling", "taskType", "getTaskTypesBySystemNames");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<string, TaskType>> GetTaskTypesBySystemNames(GetTaskTypesBySystemNamesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<string, TaskType>>>(request, "scheduling", "taskType", "getTaskTypesBySystemNames");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The only answer carried is a bool inside Response. Failures still surface as exceptions
        /// or as the Response wrapper, not as false.
        /// </summary>
        public Task<Response<bool>> IsTaskTypeSystemNameUniqueAsync(IsTaskTypeSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "scheduling", "taskType", "isTaskTypeSystemNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsTaskTypeSystemNameUnique(IsTaskTypeSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "scheduling", "taskType", "isTaskTypeSystemNameUnique");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update expects Response&lt;Unit&gt; back, the same shape the worklog and lock clients
        /// use for their commands that return no data.
        /// </summary>
        public Task<Response<Unit>> UpdateTaskTypeAsync(UpdateTaskTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "taskType", "updateTaskType");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateTaskType(UpdateTaskTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "taskType", "updateTaskType");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
