/*
 * Registers the scheduling module's web service clients with the application container.
 * RegisterComponents maps 15 client classes, and each one is registered under four service types:
 * the async client interface, the blocking client interface, and IWebClient<T> over each of those
 * two. Every group of four names the same concrete class on the right, so a consumer asking for
 * any of the four types receives that class. The calls have no dependencies on one another.
 */
using Qualara.Core.Contract.App;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    /// Implements IModuleRegistrar; the container registry is passed in through RegisterComponents,
    /// and the class keeps no state of its own.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Makes only Register&lt;TService, TImplementation&gt; calls, 60 in total, and holds no
        /// conditional logic. Adding a client means adding all four lines for it; leaving one out
        /// leaves that service type unregistered by this method.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // Each group follows a fixed order: IWebClient over the async interface, the async
            // interface, IWebClient over the blocking interface, then the blocking interface.
            registry.Register<IWebClient<ISchedulingAddressTypeApiServiceAsyncClient>, SchedulingAddressTypeApiServiceClient>();
            registry.Register<ISchedulingAddressTypeApiServiceAsyncClient, SchedulingAddressTypeApiServiceClient>();
            registry.Register<IWebClient<ISchedulingAddressTypeApiServiceClient>, SchedulingAddressTypeApiServiceClient>();
            registry.Register<ISchedulingAddressTypeApiServiceClient, SchedulingAddressTypeApiServiceClient>();
            registry.Register<IWebClient<ISchedulingBatchApiServiceAsyncClient>, SchedulingBatchApiServiceClient>();
            registry.Register<ISchedulingBatchApiServiceAsyncClient, SchedulingBatchApiServiceClient>();
            registry.Register<IWebClient<ISchedulingBatchApiServiceClient>, SchedulingBatchApiServiceClient>();
            registry.Register<ISchedulingBatchApiServiceClient, SchedulingBatchApiServiceClient>();
            registry.Register<IWebClient<ISchedulingCustomFieldApiServiceAsyncClient>, SchedulingCustomFieldApiServiceClient>();
            registry.Register<ISchedulingCustomFieldApiServiceAsyncClient, SchedulingCustomFieldApiServiceClient>();
            registry.Register<IWebClient<ISchedulingCustomFieldApiServiceClient>, SchedulingCustomFieldApiServiceClient>();
            registry.Register<ISchedulingCustomFieldApiServiceClient, SchedulingCustomFieldApiServiceClient>();
            registry.Register<IWebClient<ISchedulingDataExistenceApiServiceAsyncClient>, SchedulingDataExistenceApiServiceClient>();
            registry.Register<ISchedulingDataExistenceApiServiceAsyncClient, SchedulingDataExistenceApiServiceClient>();
            registry.Register<IWebClient<ISchedulingDataExistenceApiServiceClient>, SchedulingDataExistenceApiServiceClient>();
            registry.Register<ISchedulingDataExistenceApiServiceClient, SchedulingDataExistenceApiServiceClient>();
            registry.Register<IWebClient<ISchedulingEavFieldsApiServiceAsyncClient>, SchedulingEavFieldsApiServiceClient>();
            registry.Register<ISchedulingEavFieldsApiServiceAsyncClient, SchedulingEavFieldsApiServiceClient>();
            registry.Register<IWebClient<ISchedulingEavFieldsApiServiceClient>, SchedulingEavFieldsApiServiceClient>();
            registry.Register<ISchedulingEavFieldsApiServiceClient, SchedulingEavFieldsApiServiceClient>();
            registry.Register<IWebClient<ISchedulingEavFieldTagApiServiceAsyncClient>, SchedulingEavFieldTagApiServiceClient>();
            registry.Register<ISchedulingEavFieldTagApiServiceAsyncClient, SchedulingEavFieldTagApiServiceClient>();
            registry.Register<IWebClient<ISchedulingEavFieldTagApiServiceClient>, SchedulingEavFieldTagApiServiceClient>();
            registry.Register<ISchedulingEavFieldTagApiServiceClient, SchedulingEavFieldTagApiServiceClient>();
            // From here on the interface names drop the Scheduling prefix, but the four-line
            // grouping and order stay the same.
            registry.Register<IWebClient<ICalendarTaskAssigneeTypeApiServiceAsyncClient>, CalendarTaskAssigneeTypeApiServiceClient>();
            registry.Register<ICalendarTaskAssigneeTypeApiServiceAsyncClient, CalendarTaskAssigneeTypeApiServiceClient>();
            registry.Register<IWebClient<ICalendarTaskAssigneeTypeApiServiceClient>, CalendarTaskAssigneeTypeApiServiceClient>();
            registry.Register<ICalendarTaskAssigneeTypeApiServiceClient, CalendarTaskAssigneeTypeApiServiceClient>();
            registry.Register<IWebClient<ITaskPriorityApiServiceAsyncClient>, TaskPriorityApiServiceClient>();
            registry.Register<ITaskPriorityApiServiceAsyncClient, TaskPriorityApiServiceClient>();
            registry.Register<IWebClient<ITaskPriorityApiServiceClient>, TaskPriorityApiServiceClient>();
            registry.Register<ITaskPriorityApiServiceClient, TaskPriorityApiServiceClient>();
            registry.Register<IWebClient<ICalendarTaskApiServiceAsyncClient>, CalendarTaskApiServiceClient>();
            registry.Register<ICalendarTaskApiServiceAsyncClient, CalendarTaskApiServiceClient>();
            registry.Register<IWebClient<ICalendarTaskApiServiceClient>, CalendarTaskApiServiceClient>();
            registry.Register<ICalendarTaskApiServiceClient, CalendarTaskApiServiceClient>();
            // CalendarTaskAsOccurrence and the CalendarTaskOccurrence group below are separate
            // interfaces mapped to separate classes, so keep each interface paired with its own
            // class when editing.
            registry.Register<IWebClient<ICalendarTaskAsOccurrenceApiServiceAsyncClient>, CalendarTaskAsOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskAsOccurrenceApiServiceAsyncClient, CalendarTaskAsOccurrenceApiServiceClient>();
            registry.Register<IWebClient<ICalendarTaskAsOccurrenceApiServiceClient>, CalendarTaskAsOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskAsOccurrenceApiServiceClient, CalendarTaskAsOccurrenceApiServiceClient>();
            registry.Register<IWebClient<ICalendarTaskOccurrenceApiServiceAsyncClient>, CalendarTaskOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskOccurrenceApiServiceAsyncClient, CalendarTaskOccurrenceApiServiceClient>();
            registry.Register<IWebClient<ICalendarTaskOccurrenceApiServiceClient>, CalendarTaskOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskOccurrenceApiServiceClient, CalendarTaskOccurrenceApiServiceClient>();
            registry.Register<IWebClient<ITaskStateApiServiceAsyncClient>, TaskStateApiServiceClient>();
            registry.Register<ITaskStateApiServiceAsyncClient, TaskStateApiServiceClient>();
            registry.Register<IWebClient<ITaskStateApiServiceClient>, TaskStateApiServiceClient>();
            registry.Register<ITaskStateApiServiceClient, TaskStateApiServiceClient>();
            registry.Register<IWebClient<ITaskTypeApiServiceAsyncClient>, TaskTypeApiServiceClient>();
            registry.Register<ITaskTypeApiServiceAsyncClient, TaskTypeApiServiceClient>();
            registry.Register<IWebClient<ITaskTypeApiServiceClient>, TaskTypeApiServiceClient>();
            registry.Register<ITaskTypeApiServiceClient, TaskTypeApiServiceClient>();
            registry.Register<IWebClient<ITaskWorklogApiServiceAsyncClient>, TaskWorklogApiServiceClient>();
            registry.Register<ITaskWorklogApiServiceAsyncClient, TaskWorklogApiServiceClient>();
            registry.Register<IWebClient<ITaskWorklogApiServiceClient>, TaskWorklogApiServiceClient>();
            registry.Register<ITaskWorklogApiServiceClient, TaskWorklogApiServiceClient>();
            // UserWorklogLock is registered separately from TaskWorklog above, with its own
            // interfaces and its own class, and it closes the list of 15 groups.
            registry.Register<IWebClient<IUserWorklogLockApiServiceAsyncClient>, UserWorklogLockApiServiceClient>();
            registry.Register<IUserWorklogLockApiServiceAsyncClient, UserWorklogLockApiServiceClient>();
            registry.Register<IWebClient<IUserWorklogLockApiServiceClient>, UserWorklogLockApiServiceClient>();
            registry.Register<IUserWorklogLockApiServiceClient, UserWorklogLockApiServiceClient>();
        }
    }
}
