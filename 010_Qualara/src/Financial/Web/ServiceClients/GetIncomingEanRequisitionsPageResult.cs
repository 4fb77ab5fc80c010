/*
 * Page result that pairs a list of IncomingEanRequisition entries with a nullable overall entry
 * count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetIncomingEanRequisitionsPageResult : IPageResult<IncomingEanRequisition>
    {
        public IList<IncomingEanRequisition> Entries { get; set; }

        /// <summary>
        /// Nullable, so a result can carry no count at all.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        public GetIncomingEanRequisitionsPageResult()
        {
            // Entries starts as an empty list rather than null.
            Entries = new List<IncomingEanRequisition>();
        }
    }
}
