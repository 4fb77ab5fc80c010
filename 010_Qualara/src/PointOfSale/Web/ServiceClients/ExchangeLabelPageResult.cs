/*
 * One page of ExchangeLabelModel entries with an optional overall count, fulfilling the shared
 * IPageResult contract.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class ExchangeLabelPageResult : IPageResult<ExchangeLabelModel>
    {
        /// <summary>
        /// Entries starts as an empty list, so a page with no matches has a non-null, empty list.
        /// </summary>
        public ExchangeLabelPageResult()
        {
            Entries = new List<ExchangeLabelModel>();
        }

        public IList<ExchangeLabelModel> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
