/*
 * Registers the scheduling service client classes with the application container so consumers can
 * request them by interface. The single method maps each of fifteen client classes to four service
 * types: the async client interface, the sync client interface, and IWebClient wrapped around each
 * of these. The calls are independent of one another and of their order. Nothing here sets
 * lifetimes or decides whether the four service types of a class share one instance; that is up to
 * the registry implementation.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace  Qualara.Scheduling.Web.ServiceClients 
{
    /// <summary>
    /// Because the class is internal, other assemblies normally use it only through the
    /// IModuleRegistrar interface.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Only adds registrations to the given registry and reads nothing back. Calling it twice
        /// registers every mapping again, and the registry's handling of duplicates decides the
        /// outcome.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // Each block has the same shape: IWebClient of the async interface, then the async
            // interface itself, then the same two for the sync interface, all mapped to one
            // concrete class. For example, SchedulingAddressTypeApiServiceClient answers requests
            // for four different types.
            registry.Register<IWebClient<ISchedulingAddressTypeApiServiceAsyncClient>, SchedulingAddressTypeApiServiceClient>();
            registry.Register<ISchedulingAddressTypeApiServiceAsyncClient, SchedulingAddressTypeApiServiceClient>();

            // The sync interface maps to the same class as the async one, which works only if that
            // class implements both interfaces and IWebClient of each.
            registry.Register<IWebClient<ISchedulingAddressTypeApiServiceClient>, SchedulingAddressTypeApiServiceClient>();
            registry.Register<ISchedulingAddressTypeApiServiceClient, SchedulingAddressTypeApiServiceClient>();

            // Batch client, registered with the same four-way mapping as the address type client.
            registry.Register<IWebClient<ISchedulingBatchApiServiceAsyncClient>, SchedulingBatchApiServiceClient>();
            registry.Register<ISchedulingBatchApiServiceAsyncClient, SchedulingBatchApiServiceClient>();

            registry.Register<IWebClient<ISchedulingBatchApiServiceClient>, SchedulingBatchApiServiceClient>();
            registry.Register<ISchedulingBatchApiServiceClient, SchedulingBatchApiServiceClient>();

            // Custom field client; leaving out any of its four lines means consumers of that type
            // cannot resolve it from these registrations.
            registry.Register<IWebClient<ISchedulingCustomFieldApiServiceAsyncClient>, SchedulingCustomFieldApiServiceClient>();
            registry.Register<ISchedulingCustomFieldApiServiceAsyncClient, SchedulingCustomFieldApiServiceClient>();

            registry.Register<IWebClient<ISchedulingCustomFieldApiServiceClient>, SchedulingCustomFieldApiServiceClient>();
            registry.Register<ISchedulingCustomFieldApiServiceClient, SchedulingCustomFieldApiServiceClient>();

            // Data existence client, following the same four-line pattern.
            registry.Register<IWebClient<ISchedulingDataExistenceApiServiceAsyncClient>, SchedulingDataExistenceApiServiceClient>();
            registry.Register<ISchedulingDataExistenceApiServiceAsyncClient, SchedulingDataExistenceApiServiceClient>();

            registry.Register<IWebClient<ISchedulingDataExistenceApiServiceClient>, SchedulingDataExistenceApiServiceClient>();
            registry.Register<ISchedulingDataExistenceApiServiceClient, SchedulingDataExistenceApiServiceClient>();

            // EAV fields client, registered next to the EAV field tag client below.
            registry.Register<IWebClient<ISchedulingEavFieldsApiServiceAsyncClient>, SchedulingEavFieldsApiServiceClient>();
            registry.Register<ISchedulingEavFieldsApiServiceAsyncClient, SchedulingEavFieldsApiServiceClient>();

            registry.Register<IWebClient<ISchedulingEavFieldsApiServiceClient>, SchedulingEavFieldsApiServiceClient>();
            registry.Register<ISchedulingEavFieldsApiServiceClient, SchedulingEavFieldsApiServiceClient>();

            // EAV field tag client; its async half uses the unqualified IWebClient name.
            registry.Register<IWebClient<ISchedulingEavFieldTagApiServiceAsyncClient>, SchedulingEavFieldTagApiServiceClient>();
            registry.Register<ISchedulingEavFieldTagApiServiceAsyncClient, SchedulingEavFieldTagApiServiceClient>();

            // From here on, IWebClient is written with its Core.Contract.WebClient namespace
            // qualifier; the registration pattern does not change.
            registry.Register<Core.Contract.WebClient.IWebClient<ISchedulingEavFieldTagApiServiceClient>, SchedulingEavFieldTagApiServiceClient>();
            registry.Register<ISchedulingEavFieldTagApiServiceClient, SchedulingEavFieldTagApiServiceClient>();

            // Assignee type client; its interfaces start with ICalendarTask rather than
            // IScheduling, so a search by the IScheduling prefix misses it.
            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskAssigneeTypeApiServiceAsyncClient>, CalendarTaskAssigneeTypeApiServiceClient>();
            registry.Register<ICalendarTaskAssigneeTypeApiServiceAsyncClient, CalendarTaskAssigneeTypeApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskAssigneeTypeApiServiceClient>, CalendarTaskAssigneeTypeApiServiceClient>();
            registry.Register<ICalendarTaskAssigneeTypeApiServiceClient, CalendarTaskAssigneeTypeApiServiceClient>();

            // Task priority client, using the same async-then-sync order as the blocks above.
            registry.Register<Core.Contract.WebClient.IWebClient<ITaskPriorityApiServiceAsyncClient>, TaskPriorityApiServiceClient>();
            registry.Register<ITaskPriorityApiServiceAsyncClient, TaskPriorityApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ITaskPriorityApiServiceClient>, TaskPriorityApiServiceClient>();
            registry.Register<ITaskPriorityApiServiceClient, TaskPriorityApiServiceClient>();

            // Three separate calendar task clients follow: tasks, tasks as occurrences, and task
            // occurrences. Each has its own four registrations, so a request for one of their
            // interfaces is answered by that class only.
            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskApiServiceAsyncClient>, CalendarTaskApiServiceClient>();
            registry.Register<ICalendarTaskApiServiceAsyncClient, CalendarTaskApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskApiServiceClient>, CalendarTaskApiServiceClient>();
            registry.Register<ICalendarTaskApiServiceClient, CalendarTaskApiServiceClient>();

            // Client for tasks viewed as occurrences, distinct from both the task client above and
            // the occurrence client below.
            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskAsOccurrenceApiServiceAsyncClient>, CalendarTaskAsOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskAsOccurrenceApiServiceAsyncClient, CalendarTaskAsOccurrenceApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskAsOccurrenceApiServiceClient>, CalendarTaskAsOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskAsOccurrenceApiServiceClient, CalendarTaskAsOccurrenceApiServiceClient>();

            // Task occurrence client, the third of the calendar task group.
            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskOccurrenceApiServiceAsyncClient>, CalendarTaskOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskOccurrenceApiServiceAsyncClient, CalendarTaskOccurrenceApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ICalendarTaskOccurrenceApiServiceClient>, CalendarTaskOccurrenceApiServiceClient>();
            registry.Register<ICalendarTaskOccurrenceApiServiceClient, CalendarTaskOccurrenceApiServiceClient>();

            // Task state client, with the usual four registrations.
            registry.Register<Core.Contract.WebClient.IWebClient<ITaskStateApiServiceAsyncClient>, TaskStateApiServiceClient>();
            registry.Register<ITaskStateApiServiceAsyncClient, TaskStateApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ITaskStateApiServiceClient>, TaskStateApiServiceClient>();
            registry.Register<ITaskStateApiServiceClient, TaskStateApiServiceClient>();

            // Task type client, with the usual four registrations.
            registry.Register<Core.Contract.WebClient.IWebClient<ITaskTypeApiServiceAsyncClient>, TaskTypeApiServiceClient>();
            registry.Register<ITaskTypeApiServiceAsyncClient, TaskTypeApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ITaskTypeApiServiceClient>, TaskTypeApiServiceClient>();
            registry.Register<ITaskTypeApiServiceClient, TaskTypeApiServiceClient>();

            // Task worklog client; a new client is added by copying a block of four lines and
            // replacing both interface names and the class.
            registry.Register<Core.Contract.WebClient.IWebClient<ITaskWorklogApiServiceAsyncClient>, TaskWorklogApiServiceClient>();
            registry.Register<ITaskWorklogApiServiceAsyncClient, TaskWorklogApiServiceClient>();

            registry.Register<Core.Contract.WebClient.IWebClient<ITaskWorklogApiServiceClient>, TaskWorklogApiServiceClient>();
            registry.Register<ITaskWorklogApiServiceClient, TaskWorklogApiServiceClient>();

            // User worklog lock client, the last block; its sync pair below closes the method.
            registry.Register<Core.Contract.WebClient.IWebClient<IUserWorklogLockApiServiceAsyncClient>, UserWorklogLockApiServiceClient>();
            registry.Register<IUserWorklogLockApiServiceAsyncClient, UserWorklogLockApiServiceClient>();

            // The final pair mirrors the async registrations directly above for the sync
            // interface.
            registry.Register<Core.Contract.WebClient.IWebClient<IUserWorklogLockApiServiceClient>, UserWorklogLockApiServiceClient>();
            registry.Register<IUserWorklogLockApiServiceClient, UserWorklogLockApiServiceClient>();
        }
    }
}
