/*
 * Declares the awaitable form of the calendar task occurrence client. Because it inherits
 * ICalendarTaskOccurrenceApiServiceClient, any implementation must supply both the blocking and
 * the Task-returning member of each pair, and a caller holding this type can use either. Each
 * method here takes the same request or command type as its synchronous namesake and wraps the
 * same Response payload. A signature change in one interface therefore calls for the matching
 * change in the other.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ICalendarTaskOccurrenceApiServiceAsyncClient : ICalendarTaskOccurrenceApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<TaskOccurrenceReference>> AddAssigneeToTaskOccurrenceAsync(AddAssigneeToTaskOccurrenceCommand command);

		/// <summary>
		/// Unlike the single-occurrence add, remove and update commands, which each yield one
		/// TaskOccurrenceReference, this one yields a List of them.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<List<TaskOccurrenceReference>>> ChangeAssigneesOfTaskOccurrencesAsync(ChangeAssigneesOfTaskOccurrencesCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> DeleteTaskOccurrenceAsync(DeleteTaskOccurrenceCommand command);

		[MustUseReturnValue]
		Task<Response<TasksOccurrencesPageResult>> GetNotScheduledTasksOccurrencesPageAsync(GetNotScheduledTasksOccurrencesPageRequest request);

		[MustUseReturnValue]
		Task<Response<CalendarTaskOccurrencesResult>> GetTasksOccurrencesAsync(GetTasksOccurrencesRequest request);

		[MustUseReturnValue]
		Task<Response<CalendarTaskOccurrencesResult>> GetTasksOccurrencesForDateRangeAsync(GetTasksOccurrencesForDateRangeRequest request);

		[MustUseReturnValue]
		Task<Response<CalendarTaskOccurrencesPacket>> GetTasksOccurrencesPacketAsync(GetTasksOccurrencesPacketRequest request);

		[MustUseReturnValue]
		Task<Response<TaskOccurrenceReference>> RemoveAssigneeFromTaskOccurrenceAsync(RemoveAssigneeFromTaskOccurrenceCommand command);

		[MustUseReturnValue]
		Task<Response<TaskOccurrenceReference>> UpdateTaskOccurrenceAsync(UpdateTaskOccurrenceCommand command);
	}
}
