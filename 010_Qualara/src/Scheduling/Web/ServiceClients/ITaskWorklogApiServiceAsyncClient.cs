using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// API client for task worklog.
/// </summary>
public interface ITaskWorklogApiServiceAsyncClient : ITaskWorklogApiServiceClient
{
    /// <inheritdoc cref="ITaskWorklogApiServiceClient.BookTaskWorklogs"/>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, BookTaskWorklogResult>>>> BookTaskWorklogsAsync(
        BookTaskWorklogsCommand command);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.CreateTaskWorklog"/>
    [MustUseReturnValue]
    Task<Response<int>> CreateTaskWorklogAsync(CreateTaskWorklogCommand command);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.CreateTaskWorklogs"/>
    [MustUseReturnValue]
    Task<Response<CreateTaskWorklogsResult>> CreateTaskWorklogsAsync(CreateTaskWorklogsCommand command);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.GetSalesOrdersUserWorklogSummary"/>
    [MustUseReturnValue]
    Task<Response<IList<SalesOrderWorklogSummary>>> GetSalesOrdersUserWorklogSummaryAsync(
        GetSalesOrdersUserWorklogSummaryRequest request);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.GetTaskWorklogs"/>
    [MustUseReturnValue]
    [Obsolete("Please use GetTaskWorklogsPageAsync or GetTaskWorklogsByIdsAsync instead")]
    Task<ResponseList<TaskWorklog>> GetTaskWorklogsAsync(GetTaskWorklogsRequest request);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.GetTaskWorklogsByIds"/>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, TaskWorklog>>>> GetTaskWorklogsByIdsAsync(GetTaskWorklogsByIdsRequest request);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.GetTaskWorklogsPage"/>
    [MustUseReturnValue]
    Task<Response<TaskWorklogPagedResult>> GetTaskWorklogsPageAsync(GetTaskWorklogsPageRequest request);
    
    /// <inheritdoc cref="ITaskWorklogApiServiceClient.GetUsersWorklogsDailySummary"/>
    [MustUseReturnValue]
    Task<Response<IList<UserWorklogsPerDaySummary>>> GetUsersWorklogsDailySummaryAsync(
        GetUsersWorklogsDailySummaryRequest request);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.RemoveTaskWorklog"/>
    [MustUseReturnValue]
    Task<Response<Unit>> RemoveTaskWorklogAsync(RemoveTaskWorklogCommand command);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.SplitTaskWorklog"/>
    [MustUseReturnValue]
    Task<Response<SplitTaskWorklogResult>> SplitTaskWorklogAsync(SplitTaskWorklogCommand command);

    /// <inheritdoc cref="ITaskWorklogApiServiceClient.UpdateTaskWorklog"/>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTaskWorklogAsync(UpdateTaskWorklogCommand command);
}
