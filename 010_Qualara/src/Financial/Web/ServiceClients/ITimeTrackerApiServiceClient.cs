/*
 * Declares the synchronous time tracker operations. Start, stop and complete each return their own
 * result type, create returns CreateResult, delete a DeleteResultCode and update Unit, while reads
 * return a GetResult for one tracker, a GetListResult for lists, a paged result or a
 * TimeTrackingOverview.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// Service client interface for TimeTracker API operations
/// </summary>
public interface ITimeTrackerApiServiceClient
{
    /// <summary>
    /// Returns a dedicated result type rather than a bare bool like the survey type uniqueness
    /// check.
    /// </summary>
    [MustUseReturnValue]
    Response<CheckingPendingTimeTrackingForTasksResult> CheckPendingTimeTrackingForTasks(CheckPendingTimeTrackingForTasksRequest request);

    /// <summary>
    /// Bulk counterpart of CompleteTimeTracker, driven by a sales order command and returning a
    /// read-only list of the same result type.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<CompleteTimeTrackerResult>> CompletePendingTimeTrackersForSalesOrder(CompletePendingTimeTrackersForSalesOrderCommand command);

    [MustUseReturnValue]
    Response<CompleteTimeTrackerResult> CompleteTimeTracker(CompleteTimeTrackerCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateTimeTracker(CreateTimeTrackerCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteTimeTracker(DeleteTimeTrackerCommand command);

    [MustUseReturnValue]
    Response<GetListResult<PendingTimeTracker>> GetPendingTimeTrackers(GetPendingTimeTrackersRequest request);

    /// <summary>
    /// Same payload as GetPendingTimeTrackers, differing only in the request type it takes.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<PendingTimeTracker>> GetPendingTimeTrackersForUser(GetPendingTimeTrackersForUserRequest request);

    [MustUseReturnValue]
    Response<GetListResult<TimeTracker>> GetSalesOrderTimeTrackers(GetSalesOrderTimeTrackersRequest request);

    [MustUseReturnValue]
    Response<GetResult<TimeTracker>> GetTimeTracker(GetTimeTrackerRequest request);

    [MustUseReturnValue]
    Response<TimeTrackerPagedResult> GetTimeTrackerPage(GetTimeTrackerPageRequest request);

    [MustUseReturnValue]
    Response<TimeTrackingOverview> GetTimeTrackingOverview(GetTimeTrackingOverviewRequest request);

    [MustUseReturnValue]
    Response<StartTimeTrackerResult> StartTimeTracker(StartTimeTrackerCommand command);

    [MustUseReturnValue]
    Response<StopTimeTrackerResult> StopTimeTracker(StopTimeTrackerCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateTimeTracker(UpdateTimeTrackerCommand command);
}
