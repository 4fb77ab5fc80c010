using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Gets subscriptions entries of page from specific position, with size specified in request.
    /// </summary>
    public class GetSalesSubscriptionsPageResult : IPageResult<SalesSubscription>
    {
        /// <summary>
        /// Entries starts empty so an empty page is never null.
        /// </summary>
        public GetSalesSubscriptionsPageResult()
        {
            Entries = new List<SalesSubscription>();
        }

        public IList<SalesSubscription> Entries { get; set; }

        /// <summary>
        /// This is null unless the request set IncludeOverallEntryCount.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
