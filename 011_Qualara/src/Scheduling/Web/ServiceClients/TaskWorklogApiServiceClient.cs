/*
 * Wraps task-worklog operations as HTTP POST calls through the injected IHttpSender, pairing a
 * synchronous method with a Task-returning method for each operation. Within a pair the request or
 * command object, the three string arguments and the generic response type are identical. The
 * synchronous side catches every exception, logs its full text as a warning and rethrows it. The
 * asynchronous side hands back the sender's task without awaiting or catching, so its failures are
 * not logged here. Apart from the members the base constructor receives, the class keeps no state,
 * and any method can be called in any order.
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
    /// The class implements both client interfaces and passes the async one to WebClient, so
    /// Service can expose this object as that interface.
    /// </summary>
    internal class TaskWorklogApiServiceClient
        : WebClient<ITaskWorklogApiServiceAsyncClient>, ITaskWorklogApiServiceAsyncClient, ITaskWorklogApiServiceClient
    {
        /// <summary>
        /// The constructor only forwards its arguments. The _httpSender and _log members used
        /// throughout belong to the base class and are not reassigned here.
        /// </summary>
        public TaskWorklogApiServiceClient(WebClientConfiguration config, ILog<TaskWorklogApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns the same instance, so base-class callers reach the async methods below.
        /// </summary>
        public override ITaskWorklogApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// Booking returns a list of KeyedResult entries with int keys, one BookTaskWorklogResult
        /// per key. The list arrives inside Response, not ResponseList, so callers unwrap it like
        /// the other single-value results.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, BookTaskWorklogResult>>>> BookTaskWorklogsAsync(BookTaskWorklogsCommand command)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, BookTaskWorklogResult>>>>(command, "scheduling", "taskWorklog", "bookTaskWorklogs");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This method blocks on Post and otherwise matches BookTaskWorklogsAsync argument for
        /// argument. A change to the operation string or the result type has to be made in both.
        /// </summary>
        public Response<IList<KeyedResult<int, BookTaskWorklogResult>>> BookTaskWorklogs(BookTaskWorklogsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, BookTaskWorklogResult>>>>(command, "scheduling", "taskWorklog", "bookTaskWorklogs");
            }
            catch (System.Exception e)
            {
                // The log line carries the full exception text, including stack trace and inner
                // exceptions, before the exception continues upward.
                _log.Warn(e.ToString());
                // A bare throw keeps the original stack trace. The caller still sees the failure;
                // logging does not swallow it.
                throw;
            }
        }

        /// <summary>
        /// Single creation returns Response&lt;int&gt;. The batch variant below instead returns its
        /// own CreateTaskWorklogsResult type, so the two are not interchangeable for callers.
        /// </summary>
        public Task<Response<int>> CreateTaskWorklogAsync(CreateTaskWorklogCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "scheduling", "taskWorklog", "createTaskWorklog");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateTaskWorklog(CreateTaskWorklogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "scheduling", "taskWorklog", "createTaskWorklog");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<CreateTaskWorklogsResult>> CreateTaskWorklogsAsync(CreateTaskWorklogsCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateTaskWorklogsResult>>(command, "scheduling", "taskWorklog", "createTaskWorklogs");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateTaskWorklogsResult> CreateTaskWorklogs(CreateTaskWorklogsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateTaskWorklogsResult>>(command, "scheduling", "taskWorklog", "createTaskWorklogs");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The summaries come back as an IList of SalesOrderWorklogSummary inside Response. Nothing
        /// is aggregated client-side; the list is returned exactly as Post or PostAsync yields it.
        /// </summary>
        public Task<Response<IList<SalesOrderWorklogSummary>>> GetSalesOrdersUserWorklogSummaryAsync(GetSalesOrdersUserWorklogSummaryRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<SalesOrderWorklogSummary>>>(request, "scheduling", "taskWorklog", "getSalesOrdersUserWorklogSummary");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<SalesOrderWorklogSummary>> GetSalesOrdersUserWorklogSummary(GetSalesOrdersUserWorklogSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<SalesOrderWorklogSummary>>>(request, "scheduling", "taskWorklog", "getSalesOrdersUserWorklogSummary");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other list queries in this class, which wrap an IList in Response, this one
        /// uses ResponseList&lt;TaskWorklog&gt; directly.
        /// </summary>
        public Task<ResponseList<TaskWorklog>> GetTaskWorklogsAsync(GetTaskWorklogsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<TaskWorklog>>(request, "scheduling", "taskWorklog", "getTaskWorklogs");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<TaskWorklog> GetTaskWorklogs(GetTaskWorklogsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<TaskWorklog>>(request, "scheduling", "taskWorklog", "getTaskWorklogs");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Lookup by ids yields KeyedResult entries with int keys. Callers match each result to its
        /// key rather than relying on list position.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, TaskWorklog>>>> GetTaskWorklogsByIdsAsync(GetTaskWorklogsByIdsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, TaskWorklog>>>>(request, "scheduling", "taskWorklog", "getTaskWorklogsByIds");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<KeyedResult<int, TaskWorklog>>> GetTaskWorklogsByIds(GetTaskWorklogsByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, TaskWorklog>>>>(request, "scheduling", "taskWorklog", "getTaskWorklogsByIds");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paging is carried entirely by the request object and the TaskWorklogPagedResult it
        /// returns. This client adds no page handling of its own.
        /// </summary>
        public Task<Response<TaskWorklogPagedResult>> GetTaskWorklogsPageAsync(GetTaskWorklogsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<TaskWorklogPagedResult>>(request, "scheduling", "taskWorklog", "getTaskWorklogsPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<TaskWorklogPagedResult> GetTaskWorklogsPage(GetTaskWorklogsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<TaskWorklogPagedResult>>(request, "scheduling", "taskWorklog", "getTaskWorklogsPage");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The daily summary arrives as a list of UserWorklogsPerDaySummary in Response, and the
        /// request object is passed through without change.
        /// </summary>
        public Task<Response<IList<UserWorklogsPerDaySummary>>> GetUsersWorklogsDailySummaryAsync(GetUsersWorklogsDailySummaryRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<UserWorklogsPerDaySummary>>>(request, "scheduling", "taskWorklog", "getUsersWorklogsDailySummary");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<UserWorklogsPerDaySummary>> GetUsersWorklogsDailySummary(GetUsersWorklogsDailySummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<UserWorklogsPerDaySummary>>>(request, "scheduling", "taskWorklog", "getUsersWorklogsDailySummary");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Removal, like update below, expects Response&lt;Unit&gt; back, so success or failure is
        /// read from the Response wrapper rather than from a payload.
        /// </summary>
        public Task<Response<Unit>> RemoveTaskWorklogAsync(RemoveTaskWorklogCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "taskWorklog", "removeTaskWorklog");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> RemoveTaskWorklog(RemoveTaskWorklogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "taskWorklog", "removeTaskWorklog");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Splitting returns a dedicated SplitTaskWorklogResult inside Response, unlike update and
        /// removal, which return Unit.
        /// </summary>
        public Task<Response<SplitTaskWorklogResult>> SplitTaskWorklogAsync(SplitTaskWorklogCommand command)
        {
            var task = _httpSender.PostAsync<Response<SplitTaskWorklogResult>>(command, "scheduling", "taskWorklog", "splitTaskWorklog");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SplitTaskWorklogResult> SplitTaskWorklog(SplitTaskWorklogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SplitTaskWorklogResult>>(command, "scheduling", "taskWorklog", "splitTaskWorklog");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// As with every async method here, there is no try/catch, so an update failure reaches the
        /// caller without a warning being logged by this class.
        /// </summary>
        public Task<Response<Unit>> UpdateTaskWorklogAsync(UpdateTaskWorklogCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "taskWorklog", "updateTaskWorklog");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Last of the synchronous wrappers. It keeps the same log-then-rethrow pattern, so every
        /// blocking call in the class reports failures both in the log and to the caller.
        /// </summary>
        public Response<Unit> UpdateTaskWorklog(UpdateTaskWorklogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "taskWorklog", "updateTaskWorklog");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
