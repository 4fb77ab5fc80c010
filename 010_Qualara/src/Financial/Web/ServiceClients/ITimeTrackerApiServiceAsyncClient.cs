/*
 * Extends the synchronous time tracker client with Task-returning versions of all fourteen of its
 * operations, so an implementation provides both forms with the same parameter and payload types.
 * The calls cover create, start, stop, complete, update and delete, plus reads of single trackers,
 * pages, pending trackers, the trackers of a sales order and an overview.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

/// <summary>
/// Async service client interface for TimeTracker API operations
/// </summary>
public interface ITimeTrackerApiServiceAsyncClient : ITimeTrackerApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CheckingPendingTimeTrackingForTasksResult>> CheckPendingTimeTrackingForTasksAsync(CheckPendingTimeTrackingForTasksRequest request);

    /// <summary>
    /// Completes in bulk for one sales order and returns a read-only list of the
    /// CompleteTimeTrackerResult type that CompleteTimeTrackerAsync returns singly.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IReadOnlyList<CompleteTimeTrackerResult>>> CompletePendingTimeTrackersForSalesOrderAsync(CompletePendingTimeTrackersForSalesOrderCommand command);

    [MustUseReturnValue]
    Task<Response<CompleteTimeTrackerResult>> CompleteTimeTrackerAsync(CompleteTimeTrackerCommand command);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateTimeTrackerAsync(CreateTimeTrackerCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteTimeTrackerAsync(DeleteTimeTrackerCommand command);

    /// <summary>
    /// Pending reads return PendingTimeTracker entries, a different type from the TimeTracker
    /// entries of the sales order read below.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetListResult<PendingTimeTracker>>> GetPendingTimeTrackersAsync(GetPendingTimeTrackersRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<PendingTimeTracker>>> GetPendingTimeTrackersForUserAsync(GetPendingTimeTrackersForUserRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<TimeTracker>>> GetSalesOrderTimeTrackersAsync(GetSalesOrderTimeTrackersRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<TimeTracker>>> GetTimeTrackerAsync(GetTimeTrackerRequest request);

    [MustUseReturnValue]
    Task<Response<TimeTrackerPagedResult>> GetTimeTrackerPageAsync(GetTimeTrackerPageRequest request);

    [MustUseReturnValue]
    Task<Response<TimeTrackingOverview>> GetTimeTrackingOverviewAsync(GetTimeTrackingOverviewRequest request);

    [MustUseReturnValue]
    Task<Response<StartTimeTrackerResult>> StartTimeTrackerAsync(StartTimeTrackerCommand command);

    [MustUseReturnValue]
    Task<Response<StopTimeTrackerResult>> StopTimeTrackerAsync(StopTimeTrackerCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTimeTrackerAsync(UpdateTimeTrackerCommand command);
}
