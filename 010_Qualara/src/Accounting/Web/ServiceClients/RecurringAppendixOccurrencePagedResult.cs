/*
 * One page of recurring appendix occurrences with an optional overall count; Entries starts empty,
 * and a null count means no total was supplied.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class RecurringAppendixOccurrencePagedResult : IPageResult<RecurringAppendixOccurrenceInfo>
    {
        public IList<RecurringAppendixOccurrenceInfo> Entries { get; set; }
        public int? OverallEntryCount { get; set; }


        public RecurringAppendixOccurrencePagedResult()
        {
            Entries = new List<RecurringAppendixOccurrenceInfo>();
        }
    }
}
