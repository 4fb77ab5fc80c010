/*
 * Page result that pairs a list of Invoice entries with a nullable overall entry count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesPageResult : IPageResult<Invoice>
    {
        public IList<Invoice> Entries { get; set; }

        /// <summary>
        /// Nullable, so a result can carry no count at all.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        public GetInvoicesPageResult()
        {
            // Entries starts empty, so it is non-null unless a caller assigns null.
            Entries = new List<Invoice>();
        }
    }
}
