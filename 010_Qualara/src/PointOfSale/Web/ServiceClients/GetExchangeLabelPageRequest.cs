/*
 * Requests one page of exchange labels, filterable by identifier, sale, return sale and general
 * search patterns and by lists of returned and used states, ordered by SortInfo.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetExchangeLabelPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo begins as an empty list of ExchangeLabelSortInfo, so sort keys can be added
        /// without creating it first.
        /// </summary>
        public GetExchangeLabelPageRequest()
        {
            SortInfo = new List<ExchangeLabelSortInfo>();
        }

        public required int Count { get; set; }

        public Optional<string> IdentifierPattern { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<IList<ExchangeLabelIsReturnedState>> IsReturnedStates { get; set; }

        public Optional<IList<ExchangeLabelIsUsedState>> IsUsedStates { get; set; }

        public required int Offset { get; set; }

        public Optional<string> ReturnSalePattern { get; set; }

        public Optional<string> SalePattern { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public IList<ExchangeLabelSortInfo> SortInfo { get; set; }
    }
}
