/*
 * Pairs a notification action id with the ActiveSinceDate to set for it.
 */
using System;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationActionActivationDateUpdate
    {
        public DateTimeOffset ActiveSinceDate { get; set; }
        public int NotificationActionId { get; set; }
    }
}
