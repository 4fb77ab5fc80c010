/*
 * Exposes sales order task operations: attaching a task to an order, completing tasks, creating a
 * task for logging work, and deleting and updating tasks. It also reads task ids for a period,
 * task lists, two kinds of task pages, worklogs and a worklog booking summary. Every operation is
 * a POST through the injected IHttpSender with the path strings "financial", "salesOrderTasks" and
 * the camel-cased operation name. Each has an async form that returns the sender's task as is, and
 * a synchronous form that logs any exception as a warning and rethrows it. The client keeps no
 * state of its own and imposes no call order.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Passes its own async interface as the WebClient type argument and implements the synchronous
    /// interface too, so one object covers both call styles.
    /// </summary>
    internal class SalesOrderTasksApiServiceClient : WebClient<ISalesOrderTasksApiServiceAsyncClient>, ISalesOrderTasksApiServiceAsyncClient,
        ISalesOrderTasksApiServiceClient
    {
        /// <summary>
        /// The configuration, typed logger and sender are handed straight to the base class. The
        /// methods below use the inherited _httpSender and _log members.
        /// </summary>
        public SalesOrderTasksApiServiceClient(WebClientConfiguration config, ILog<SalesOrderTasksApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the instance itself, so whatever reads Service on the base type gets these same
        /// methods.
        /// </summary>
        public override ISalesOrderTasksApiServiceAsyncClient Service { get { return this; } }

        public System.Threading.Tasks.Task<Response<Unit>> AttachTaskToSalesOrderAsync(AttachTaskToSalesOrderCommand command)
        {

            // The returned task comes straight from the sender. Failures reach the caller through
            // it and are not logged here, unlike in the synchronous methods.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderTasks", "attachTaskToSalesOrder");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> AttachTaskToSalesOrder(AttachTaskToSalesOrderCommand command)
        {
            try
            {
                // Sends the same command object and route strings as the async variant, but
                // synchronously through Post.
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderTasks", "attachTaskToSalesOrder");
            }
            catch (System.Exception ex)
            {
                // ToString() captures type, message, stack trace and inner exceptions. The bare
                // throw keeps the original stack trace, so the log is only a side record and the
                // caller still handles the failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> CompleteSalesOrderTasksAsync(CompleteSalesOrderTasksCommand command)
        {

            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderTasks", "completeSalesOrderTasks");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> CompleteSalesOrderTasks(CompleteSalesOrderTasksCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderTasks", "completeSalesOrderTasks");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<SalesOrderTaskForLoggingWorkResult>> CreateSalesOrderTaskForLoggingWorkAsync(CreateSalesOrderTaskForLoggingWorkCommand command)
        {

            // Unlike attach, complete and update, which return Unit, creation returns a
            // SalesOrderTaskForLoggingWorkResult, so the caller gets a typed result back.
            var task = _httpSender.PostAsync<Response<SalesOrderTaskForLoggingWorkResult>>(command, "financial", "salesOrderTasks", "createSalesOrderTaskForLoggingWork");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<SalesOrderTaskForLoggingWorkResult> CreateSalesOrderTaskForLoggingWork(CreateSalesOrderTaskForLoggingWorkCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SalesOrderTaskForLoggingWorkResult>>(command, "financial", "salesOrderTasks", "createSalesOrderTaskForLoggingWork");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<DeleteSalesOrderTaskResult>> DeleteSalesOrderTaskAsync(DeleteSalesOrderTaskCommand command)
        {

            // Deletion returns its own DeleteSalesOrderTaskResult rather than the Unit used by
            // DeleteSalesOrderItemStateAsync in the item state client.
            var task = _httpSender.PostAsync<Response<DeleteSalesOrderTaskResult>>(command, "financial", "salesOrderTasks", "deleteSalesOrderTask");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteSalesOrderTaskResult> DeleteSalesOrderTask(DeleteSalesOrderTaskCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteSalesOrderTaskResult>>(command, "financial", "salesOrderTasks", "deleteSalesOrderTask");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// global:: forces System to resolve from the root namespace, so a namespace or type named
        /// System nearer in scope cannot capture the name.
        /// </summary>
        public System.Threading.Tasks.Task<Response<global::System.Collections.Generic.List<int>>> GetSalesOrdersTaskIdsForPeriodAsync(GetSalesOrdersTaskIdsForPeriodRequest request)
        {

            // The ids arrive as a concrete List<int>, while the task list read below is typed as
            // IList.
            var task = _httpSender.PostAsync<Response<global::System.Collections.Generic.List<int>>>(request, "financial", "salesOrderTasks", "getSalesOrdersTaskIdsForPeriod");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<global::System.Collections.Generic.List<int>> GetSalesOrdersTaskIdsForPeriod(GetSalesOrdersTaskIdsForPeriodRequest request)
        {
            try
            {
                return _httpSender.Post<Response<global::System.Collections.Generic.List<int>>>(request, "financial", "salesOrderTasks", "getSalesOrdersTaskIdsForPeriod");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<global::System.Collections.Generic.IList<SalesOrderTaskReference>>> GetSalesOrdersTasksAsync(GetSalesOrdersTasksRequest request)
        {

            // Each entry is a SalesOrderTaskReference. Paged reads go through the separate
            // GetSalesOrdersTasksPage and GetSalesOrderTasksPage operations instead.
            var task = _httpSender.PostAsync<Response<global::System.Collections.Generic.IList<SalesOrderTaskReference>>>(request, "financial", "salesOrderTasks", "getSalesOrdersTasks");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<global::System.Collections.Generic.IList<SalesOrderTaskReference>> GetSalesOrdersTasks(GetSalesOrdersTasksRequest request)
        {
            try
            {
                return _httpSender.Post<Response<global::System.Collections.Generic.IList<SalesOrderTaskReference>>>(request, "financial", "salesOrderTasks", "getSalesOrdersTasks");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetSalesOrdersTasksPage (plural Orders) and GetSalesOrderTasksPage below differ by one
        /// letter. They use separate request types, result types and action strings, so check which
        /// one a caller needs before changing either.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetSalesOrdersTasksPageResult>> GetSalesOrdersTasksPageAsync(GetSalesOrdersTasksPageRequest request)
        {

            var task = _httpSender.PostAsync<Response<GetSalesOrdersTasksPageResult>>(request, "financial", "salesOrderTasks", "getSalesOrdersTasksPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetSalesOrdersTasksPageResult> GetSalesOrdersTasksPage(GetSalesOrdersTasksPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSalesOrdersTasksPageResult>>(request, "financial", "salesOrderTasks", "getSalesOrdersTasksPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetSalesOrderTasksPageResult>> GetSalesOrderTasksPageAsync(GetSalesOrderTasksPageRequest request)
        {

            // The action string "getSalesOrderTasksPage" is the singular-order counterpart of
            // "getSalesOrdersTasksPage" above.
            var task = _httpSender.PostAsync<Response<GetSalesOrderTasksPageResult>>(request, "financial", "salesOrderTasks", "getSalesOrderTasksPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetSalesOrderTasksPageResult> GetSalesOrderTasksPage(GetSalesOrderTasksPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSalesOrderTasksPageResult>>(request, "financial", "salesOrderTasks", "getSalesOrderTasksPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// TaskWorklog comes from the Qualara.Scheduling client namespace, yet the call still goes
        /// to the financial salesOrderTasks route. This client therefore depends on the scheduling
        /// contract types.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetListResult<Qualara.Scheduling.Web.ServiceClients.TaskWorklog>>> GetSalesOrderWorklogsAsync(GetSalesOrderWorklogsRequest request)
        {

            var task = _httpSender.PostAsync<Response<GetListResult<Qualara.Scheduling.Web.ServiceClients.TaskWorklog>>>(request, "financial", "salesOrderTasks", "getSalesOrderWorklogs");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<Qualara.Scheduling.Web.ServiceClients.TaskWorklog>> GetSalesOrderWorklogs(GetSalesOrderWorklogsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<Qualara.Scheduling.Web.ServiceClients.TaskWorklog>>>(request, "financial", "salesOrderTasks", "getSalesOrderWorklogs");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetSalesOrderWorklogsBookingSummaryResult>> GetSalesOrderWorklogsBookingSummaryAsync(GetSalesOrderWorklogsBookingSummaryRequest request)
        {

            // The booking summary is fetched by its own action rather than derived from
            // GetSalesOrderWorklogs, so the two results come from separate sender calls.
            var task = _httpSender.PostAsync<Response<GetSalesOrderWorklogsBookingSummaryResult>>(request, "financial", "salesOrderTasks", "getSalesOrderWorklogsBookingSummary");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetSalesOrderWorklogsBookingSummaryResult> GetSalesOrderWorklogsBookingSummary(GetSalesOrderWorklogsBookingSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSalesOrderWorklogsBookingSummaryResult>>(request, "financial", "salesOrderTasks", "getSalesOrderWorklogsBookingSummary");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Unit>> UpdateSalesOrderTaskAsync(UpdateSalesOrderTaskCommand command)
        {

            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderTasks", "updateSalesOrderTask");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateSalesOrderTask(UpdateSalesOrderTaskCommand command)
        {
            try
            {
                // The caller receives a Response with a Unit payload. Any exception from the
                // sender is logged below and then rethrown.
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderTasks", "updateSalesOrderTask");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

    }
}
