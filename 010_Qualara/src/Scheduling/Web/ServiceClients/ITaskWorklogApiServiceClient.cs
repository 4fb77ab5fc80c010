using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// API client for task worklog.
/// </summary>
public interface ITaskWorklogApiServiceClient
{
    /// <summary>
    /// Updates multiple <see cref="TaskWorklog" /> booked status.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, BookTaskWorklogResult>>> BookTaskWorklogs(BookTaskWorklogsCommand command);

    /// <summary>
    /// Create a <see cref="TaskWorklog" /> to the specified <see cref="Task" />.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateTaskWorklog(CreateTaskWorklogCommand command);

    /// <summary>
    /// Create multiple <see cref="TaskWorklog" /> into task. 
    /// </summary>
    [MustUseReturnValue]
    Response<CreateTaskWorklogsResult> CreateTaskWorklogs(CreateTaskWorklogsCommand command);

    /// <summary>
    /// Gets a user <see cref="SalesOrderWorklogSummary" />.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<SalesOrderWorklogSummary>> GetSalesOrdersUserWorklogSummary(
        GetSalesOrdersUserWorklogSummaryRequest request);

    /// <summary>
    /// Returns a list of <see cref="TaskWorklog" /> objects that satisfy the filter criteria.
    /// </summary>
    [MustUseReturnValue]
    [Obsolete("Please use GetTaskWorklogsPageAsync or GetTaskWorklogsByIdsAsync instead")]
    ResponseList<TaskWorklog> GetTaskWorklogs(GetTaskWorklogsRequest request);

    /// <summary>
    /// Returns a list of <see cref="TaskWorklog" /> objects by ids.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, TaskWorklog>>> GetTaskWorklogsByIds(GetTaskWorklogsByIdsRequest request);

    /// <summary>
    /// Returns paged result of <see cref="TaskWorklog" /> objects that satisfy the filter criteria.
    /// </summary>
    [MustUseReturnValue]
    Response<TaskWorklogPagedResult> GetTaskWorklogsPage(GetTaskWorklogsPageRequest request);
    
    /// <summary>
    /// Gets the <see cref="UserWorklogsPerDaySummary" /> specified by the <paramref name="request" />.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<UserWorklogsPerDaySummary>> GetUsersWorklogsDailySummary(GetUsersWorklogsDailySummaryRequest request);

    /// <summary>
    /// Removes the task worklog.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RemoveTaskWorklog(RemoveTaskWorklogCommand command);

    /// <summary>
    /// Splits the task worklog.
    /// </summary>
    [MustUseReturnValue]
    Response<SplitTaskWorklogResult> SplitTaskWorklog(SplitTaskWorklogCommand command);

    /// <summary>
    /// Updates the task worklog.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateTaskWorklog(UpdateTaskWorklogCommand command);
}
