/*
 * Extends the synchronous task assignee option client with Task-returning versions of its five
 * operations, so an implementation provides both forms. The reads cover the option for one user,
 * all options, a weekly schedule and a dated schedule, and one command updates the options.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

/// <summary>
/// Async service client interface for TaskAssigneeOption API operations
/// </summary>
public interface ITaskAssigneeOptionApiServiceAsyncClient : ITaskAssigneeOptionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<TaskAssigneeOption>>> GetTaskAssigneeOptionForUserAsync(GetTaskAssigneeOptionForUserRequest request);

    [MustUseReturnValue]
    Task<Response<IList<TaskAssigneeOption>>> GetTaskAssigneeOptionsAsync(GetTaskAssigneeOptionsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<WorkSchedulePerDay>>> GetTaskAssigneeWeeklyWorkScheduleAsync(GetTaskAssigneeWeeklyWorkScheduleRequest request);

    [MustUseReturnValue]
    Task<Response<IList<AssigneeDateWorkSchedule>>> GetTaskAssigneeWorkScheduleAsync(GetTaskAssigneeWorkScheduleRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTaskAssigneeOptionsAsync(UpdateTaskAssigneeOptionsCommand command);
}
