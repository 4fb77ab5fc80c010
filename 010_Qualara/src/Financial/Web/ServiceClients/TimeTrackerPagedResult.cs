/*
 * Page of TimeTracker entries for IPageResult; the constructor starts Entries as an empty list, so
 * it is not null when constructed.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class TimeTrackerPagedResult : IPageResult<TimeTracker>
    {
        public IList<TimeTracker> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public TimeTrackerPagedResult()
        {
            Entries = new List<TimeTracker>();
        }
    }
}
