/*
 * Declares the blocking calls for tasks tied to sales orders. The commands attach, complete,
 * create for logging work, delete and update. The reads return task ids for a period, task
 * references, two kinds of task page, worklogs and a booking summary of those worklogs.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Scheduling.Web.ServiceClients;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderTasksApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> AttachTaskToSalesOrder(AttachTaskToSalesOrderCommand command);

    [MustUseReturnValue]
    Response<Unit> CompleteSalesOrderTasks(CompleteSalesOrderTasksCommand command);

    [MustUseReturnValue]
    Response<SalesOrderTaskForLoggingWorkResult> CreateSalesOrderTaskForLoggingWork(
        CreateSalesOrderTaskForLoggingWorkCommand command);

    /// <summary>
    /// Deletion returns DeleteSalesOrderTaskResult instead of Unit, so there is a result to read
    /// after the delete.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteSalesOrderTaskResult> DeleteSalesOrderTask(DeleteSalesOrderTaskCommand command);

    /// <summary>
    /// Task ids come back as a concrete List&lt;int&gt;, while task references use IList and
    /// worklogs use GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<List<int>> GetSalesOrdersTaskIdsForPeriod(GetSalesOrdersTaskIdsForPeriodRequest request);

    [MustUseReturnValue]
    Response<IList<SalesOrderTaskReference>> GetSalesOrdersTasks(GetSalesOrdersTasksRequest request);

    [MustUseReturnValue]
    Response<GetSalesOrdersTasksPageResult> GetSalesOrdersTasksPage(GetSalesOrdersTasksPageRequest request);

    [MustUseReturnValue]
    Response<GetSalesOrderTasksPageResult> GetSalesOrderTasksPage(GetSalesOrderTasksPageRequest request);

    [MustUseReturnValue]
    Response<GetListResult<TaskWorklog>> GetSalesOrderWorklogs(GetSalesOrderWorklogsRequest request);

    [MustUseReturnValue]
    Response<GetSalesOrderWorklogsBookingSummaryResult> GetSalesOrderWorklogsBookingSummary(
        GetSalesOrderWorklogsBookingSummaryRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSalesOrderTask(UpdateSalesOrderTaskCommand command);
}
