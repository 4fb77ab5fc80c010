/*
 * Provides awaitable counterparts for the sales order task client it extends. These cover
 * attaching, completing, creating for work logging, deleting and updating tasks, plus reading task
 * ids for a period, task references, task pages, worklogs and a worklog booking summary. Each
 * Async member keeps its synchronous namesake's argument and payload type, so switching a caller
 * between the two changes only the await.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Scheduling.Web.ServiceClients;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderTasksApiServiceAsyncClient : ISalesOrderTasksApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AttachTaskToSalesOrderAsync(AttachTaskToSalesOrderCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CompleteSalesOrderTasksAsync(CompleteSalesOrderTasksCommand command);

    [MustUseReturnValue]
    Task<Response<SalesOrderTaskForLoggingWorkResult>> CreateSalesOrderTaskForLoggingWorkAsync(
        CreateSalesOrderTaskForLoggingWorkCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteSalesOrderTaskResult>> DeleteSalesOrderTaskAsync(DeleteSalesOrderTaskCommand command);

    [MustUseReturnValue]
    Task<Response<List<int>>> GetSalesOrdersTaskIdsForPeriodAsync(GetSalesOrdersTaskIdsForPeriodRequest request);

    [MustUseReturnValue]
    Task<Response<IList<SalesOrderTaskReference>>> GetSalesOrdersTasksAsync(GetSalesOrdersTasksRequest request);

    /// <summary>
    /// Two page reads exist, GetSalesOrdersTasksPageAsync and GetSalesOrderTasksPageAsync below.
    /// Each has its own request and result type, so choose between them by type rather than by name
    /// alone.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetSalesOrdersTasksPageResult>> GetSalesOrdersTasksPageAsync(
        GetSalesOrdersTasksPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetSalesOrderTasksPageResult>> GetSalesOrderTasksPageAsync(GetSalesOrderTasksPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<TaskWorklog>>> GetSalesOrderWorklogsAsync(GetSalesOrderWorklogsRequest request);

    [MustUseReturnValue]
    Task<Response<GetSalesOrderWorklogsBookingSummaryResult>> GetSalesOrderWorklogsBookingSummaryAsync(
        GetSalesOrderWorklogsBookingSummaryRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSalesOrderTaskAsync(UpdateSalesOrderTaskCommand command);
}
