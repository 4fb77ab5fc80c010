/*
 * Page result that pairs a list of Dispatch entries with a nullable overall entry count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetDispatchesPageResult : IPageResult<Dispatch>
    {
        public GetDispatchesPageResult()
        {
            // Entries starts as an empty list, so readers can enumerate it without a null check
            // unless a caller assigns null.
            Entries = new List<Dispatch>();
        }

        public IList<Dispatch> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
    }
}
