/*
 * Page request for issues with no filters or sort keys: only Offset, Count and the nullable
 * overall-count flag.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetIssuePageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }
    }
}
