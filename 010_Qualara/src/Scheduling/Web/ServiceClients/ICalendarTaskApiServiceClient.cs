/*
 * Declares the blocking calendar task calls. Each takes one command or request object and returns
 * a Response or ResponseList wrapper, which the MustUseReturnValue marker asks callers to consume.
 * Commands drive changes such as assignment, state, type, attachments, deletion locks and
 * organizational unit. Requests drive reads of single tasks, attachments, lists, pages, counts and
 * keyed id lookups.
 */
#nullable enable
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public interface ICalendarTaskApiServiceClient
    {
        /// <summary>
        /// Returns an int in the Response, while ChangeAssigneesOfTasks returns a List of int for
        /// its batch.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<int> AddAssigneeToTask(AddAssigneeToTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<int> AddAttachmentToTask(AddAttachmentToTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<List<int>> ChangeAssigneesOfTasks(ChangeAssigneesOfTasksCommand command);
        /// <summary>
        /// Calls with Unit results report only success or failure through the Response, since Unit
        /// holds no data.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<Unit> ChangeTaskStates(ChangeTaskStatesCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<Unit> ChangeTaskType(ChangeTaskTypeCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<Unit> ChangeTypeOfTask(ChangeTypeOfTaskCommand command);
        /// <summary>
        /// Takes a request object, like the reads, and returns a dedicated checking result about
        /// booked worklogs.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<TaskHasBookedWorklogsCheckingResult> CheckTaskHasBookedWorklogs(CheckTaskHasBookedWorklogsRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<TaskReference> CloneTask(CloneTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<TaskReference> CreateTask(CreateTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<Unit> DeleteAttachmentFromTask(DeleteAttachmentFromTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<DeleteTaskResult> DeleteTask(DeleteTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<CalendarTask>> GetTask(GetTaskRequest request);
        /// <summary>
        /// Yields the attachment through the ICalendarItemAttachment interface, so callers branch
        /// on its AttachmentKind.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<ICalendarItemAttachment>> GetTaskAttachment(GetTaskAttachmentRequest request);
        /// <summary>
        /// Keyed lookups return a ResponseList of int-keyed entries rather than a Response wrapping
        /// a list.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        ResponseList<KeyedResult<int, TaskIdsByAssigneeResult>> GetTaskIdsByAssignee(GetTaskIdsByAssigneeRequest request);
        [PublicAPI, MustUseReturnValue]
        ResponseList<KeyedResult<int, TaskIdsByCreatorResult>> GetTaskIdsByCreator(GetTaskIdsByCreatorRequest request);
        [PublicAPI, MustUseReturnValue]
        ResponseList<KeyedResult<int, CalendarItemRelevanceRange>> GetTaskRelevanceRanges(GetTaskRelevanceRangesRequest request);
        /// <summary>
        /// Returns a read-only collection, unlike the IList returned by GetTasksByCriteria and
        /// GetTasksByFilter.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<ReadOnlyCollection<CalendarTask>> GetTasks(GetTasksRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<IList<CalendarTask>> GetTasksByCriteria(GetTasksByCriteriaRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<IList<CalendarTask>> GetTasksByFilter(GetTasksByFilterRequest request);
        /// <summary>
        /// GetTasksCount returns only an int, whereas GetTasksList, GetTasksPacket and GetTasksPage
        /// wrap tasks in their own result types.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<int> GetTasksCount(GetTasksCountRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<GetListResult<CalendarTask>> GetTasksList(GetTasksListRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<CalendarTasksPacket> GetTasksPacket(GetTasksPacketRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<CalendarTasksPageResult> GetTasksPage(GetTasksPageRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<List<CalendarTask>> LookupTask(LookupTaskRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<Unit> RemoveAssigneeFromTask(RemoveAssigneeFromTaskCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<Unit> SetTaskDeletionLocks(SetTaskDeletionLocksCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<Unit> SetTasksOrganizationalUnit(SetTasksOrganizationalUnitCommand command);
        /// <summary>
        /// Like CreateTask and CloneTask, this returns a TaskReference instead of the updated
        /// CalendarTask.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<TaskReference> UpdateTask(UpdateTaskCommand command);
    }
}
