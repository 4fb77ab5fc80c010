/*
 * Declares the awaitable calendar task calls. They create, clone, update and delete tasks; change
 * assignees, states, types and organizational unit; manage attachments and deletion locks; and
 * read tasks in several shapes. Each method mirrors a synchronous namesake in the base interface,
 * taking the same request or command and yielding the same response inside a Task. Mutations take
 * command objects, while reads and the booked-worklog check take request objects.
 */
#nullable enable
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    /// Because this extends the synchronous interface, an implementation must provide both forms,
    /// so a new call belongs in both declarations.
    /// </summary>
    public interface ICalendarTaskApiServiceAsyncClient: ICalendarTaskApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Task<Response<int>> AddAssigneeToTaskAsync(AddAssigneeToTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<int>> AddAttachmentToTaskAsync(AddAttachmentToTaskCommand command);
        /// <summary>
        /// Changes assignees across several tasks in one call and returns a list of ints, whereas
        /// AddAssigneeToTaskAsync returns a single int.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<Response<List<int>>> ChangeAssigneesOfTasksAsync(ChangeAssigneesOfTasksCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> ChangeTaskStatesAsync(ChangeTaskStatesCommand command);
        /// <summary>
        /// ChangeTaskTypeAsync and ChangeTypeOfTaskAsync are separate calls with separate command
        /// types, so a caller picks one by the command it holds.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> ChangeTaskTypeAsync(ChangeTaskTypeCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> ChangeTypeOfTaskAsync(ChangeTypeOfTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<TaskHasBookedWorklogsCheckingResult>> CheckTaskHasBookedWorklogsAsync(CheckTaskHasBookedWorklogsRequest request);
        /// <summary>
        /// Clone, create and update all answer with a TaskReference rather than a full
        /// CalendarTask.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<Response<TaskReference>> CloneTaskAsync(CloneTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<TaskReference>> CreateTaskAsync(CreateTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> DeleteAttachmentFromTaskAsync(DeleteAttachmentFromTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<DeleteTaskResult>> DeleteTaskAsync(DeleteTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<CalendarTask>>> GetTaskAsync(GetTaskRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<ICalendarItemAttachment>>> GetTaskAttachmentAsync(GetTaskAttachmentRequest request);
        /// <summary>
        /// These three keyed lookups return a ResponseList of int-keyed entries instead of a
        /// Response around a list.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, TaskIdsByAssigneeResult>>> GetTaskIdsByAssigneeAsync(GetTaskIdsByAssigneeRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, TaskIdsByCreatorResult>>> GetTaskIdsByCreatorAsync(GetTaskIdsByCreatorRequest request);
        [PublicAPI, MustUseReturnValue] 
        Task<ResponseList<KeyedResult<int, CalendarItemRelevanceRange>>> GetTaskRelevanceRangesAsync(GetTaskRelevanceRangesRequest request);
        /// <summary>
        /// Task reads come back in different shapes: a read-only collection, an IList, a List, a
        /// GetListResult, a packet or a page result. Pick the call by the shape needed.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<Response<ReadOnlyCollection<CalendarTask>>> GetTasksAsync(GetTasksRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<IList<CalendarTask>>> GetTasksByCriteriaAsync(GetTasksByCriteriaRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<IList<CalendarTask>>> GetTasksByFilterAsync(GetTasksByFilterRequest request);
        /// <summary>
        /// Returns only a count as an int, not the tasks themselves.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<Response<int>> GetTasksCountAsync(GetTasksCountRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetListResult<CalendarTask>>> GetTasksListAsync(GetTasksListRequest request);
        [PublicAPI, MustUseReturnValue] 
        Task<Response<CalendarTasksPacket>> GetTasksPacketAsync(GetTasksPacketRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<CalendarTasksPageResult>> GetTasksPageAsync(GetTasksPageRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<List<CalendarTask>>> LookupTaskAsync(LookupTaskRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> RemoveAssigneeFromTaskAsync(RemoveAssigneeFromTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> SetTaskDeletionLocksAsync(SetTaskDeletionLocksCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> SetTasksOrganizationalUnitAsync(SetTasksOrganizationalUnitCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<TaskReference>> UpdateTaskAsync(UpdateTaskCommand command);
    }
}
