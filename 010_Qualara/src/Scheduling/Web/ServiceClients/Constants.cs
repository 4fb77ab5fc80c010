/*
 * Scheduling limits: 500 events or tasks per request, and 150 for the length of a task title.
 */
#nullable enable

namespace Qualara.Scheduling.Web.ServiceClients
{
    public static class Constants
    {
        public const int MaxNumberOfEventsPerRequest = 500;
        public const int MaxNumberOfTasksPerRequest = 500;
        public const int MaxTaskTitleLength = 150;
    }
}
