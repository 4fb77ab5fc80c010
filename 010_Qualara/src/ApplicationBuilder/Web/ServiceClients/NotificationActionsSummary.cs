/*
 * Wraps a list of NotificationActionGroup rows; the constructor makes that list empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationActionsSummary
    {
        public List<NotificationActionGroup> NotificationActionGroups { get; set; }
        public NotificationActionsSummary()
        {
            NotificationActionGroups = new List<NotificationActionGroup>();
        }
    }
}
