/*
 * IPageResult page of notification actions. Entries starts empty, and OverallEntryCount is
 * nullable, so a page may carry no total.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationActionPageResult : IPageResult<NotificationAction>
    {
        public IList<NotificationAction> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
        public NotificationActionPageResult()
        {
            Entries = new List<NotificationAction>();
        }
    }
}
