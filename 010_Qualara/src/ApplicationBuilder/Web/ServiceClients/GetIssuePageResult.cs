/*
 * One page of issues with a nullable total; a new result has an empty Entries list, and its total
 * stays null until it is set.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetIssuePageResult : IPageResult<Issue>
    {
        public IList<Issue>? Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public GetIssuePageResult()
        {
            Entries = new List<Issue>();
        }
    }
}
