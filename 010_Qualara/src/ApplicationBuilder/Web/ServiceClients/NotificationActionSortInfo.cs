/*
 * One sort step for notification actions: the property to sort by and the direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationActionSortInfo
    {
        public SortDirection SortDirection { get; set; }
        public NotificationActionSortProperty SortProperty { get; set; }
    }
}
