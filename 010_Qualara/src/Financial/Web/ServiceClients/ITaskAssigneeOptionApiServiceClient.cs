/*
 * Declares synchronous access to task assignee options and work schedules. Most reads return an
 * IList inside the Response; only the per-user read wraps a single option in a GetResult. Updates
 * go through one command that returns Unit.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// Service client interface for TaskAssigneeOption API operations
/// </summary>
public interface ITaskAssigneeOptionApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<TaskAssigneeOption>> GetTaskAssigneeOptionForUser(GetTaskAssigneeOptionForUserRequest request);

    [MustUseReturnValue]
    Response<IList<TaskAssigneeOption>> GetTaskAssigneeOptions(GetTaskAssigneeOptionsRequest request);

    /// <summary>
    /// Returns WorkSchedulePerDay entries, whereas the call below returns AssigneeDateWorkSchedule
    /// entries.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<WorkSchedulePerDay>> GetTaskAssigneeWeeklyWorkSchedule(GetTaskAssigneeWeeklyWorkScheduleRequest request);

    [MustUseReturnValue]
    Response<IList<AssigneeDateWorkSchedule>> GetTaskAssigneeWorkSchedule(GetTaskAssigneeWorkScheduleRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateTaskAssigneeOptions(UpdateTaskAssigneeOptionsCommand command);
}
