/*
 * Declares the synchronous client contract for calendar task occurrences: assignee changes,
 * deletion, updates, and several reads that return paged, full-result or packet shapes. Every
 * member takes one request or command object, returns a Response wrapper and carries
 * MustUseReturnValue. The async client interface extends this one with Task-returning twins.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ICalendarTaskOccurrenceApiServiceClient
	{
		[MustUseReturnValue]
		Response<TaskOccurrenceReference> AddAssigneeToTaskOccurrence(AddAssigneeToTaskOccurrenceCommand command);

		[MustUseReturnValue]
		Response<List<TaskOccurrenceReference>> ChangeAssigneesOfTaskOccurrences(
			ChangeAssigneesOfTaskOccurrencesCommand command);

		/// <summary>
		/// Carries Unit rather than a TaskOccurrenceReference, unlike UpdateTaskOccurrence and the
		/// assignee commands.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> DeleteTaskOccurrence(DeleteTaskOccurrenceCommand command);

		[MustUseReturnValue]
		Response<TasksOccurrencesPageResult> GetNotScheduledTasksOccurrencesPage(
			GetNotScheduledTasksOccurrencesPageRequest request);

		[MustUseReturnValue]
		Response<CalendarTaskOccurrencesResult> GetTasksOccurrences(GetTasksOccurrencesRequest request);

		[MustUseReturnValue]
		Response<CalendarTaskOccurrencesResult> GetTasksOccurrencesForDateRange(
			GetTasksOccurrencesForDateRangeRequest request);

		[MustUseReturnValue]
		Response<CalendarTaskOccurrencesPacket> GetTasksOccurrencesPacket(GetTasksOccurrencesPacketRequest request);

		[MustUseReturnValue]
		Response<TaskOccurrenceReference> RemoveAssigneeFromTaskOccurrence(RemoveAssigneeFromTaskOccurrenceCommand command);

		[MustUseReturnValue]
		Response<TaskOccurrenceReference> UpdateTaskOccurrence(UpdateTaskOccurrenceCommand command);
	}
}
