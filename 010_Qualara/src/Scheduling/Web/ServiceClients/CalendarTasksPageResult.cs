/*
 * One page of calendar tasks for IPageResult. Entries starts as an empty list, and
 * OverallEntryCount stays null unless it is set.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class CalendarTasksPageResult : IPageResult<CalendarTask>
    {
        public CalendarTasksPageResult()
        {
            Entries = new List<CalendarTask>();
        }

        public IList<CalendarTask> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
