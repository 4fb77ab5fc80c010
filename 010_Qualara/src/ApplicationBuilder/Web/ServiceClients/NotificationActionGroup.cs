/*
 * Summary per notification action type: the time of the last notification and the count still
 * incomplete.
 */
using System;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationActionGroup
    {
        public DateTimeOffset LastNotifiedAt { get; set; }
        public NotificationActionType NotificationActionType { get; set; }
        public int TotalIncompleteNotificationsCount { get; set; }
    }
}
