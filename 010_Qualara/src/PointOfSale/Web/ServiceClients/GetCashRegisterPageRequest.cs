/*
 * Requests one page of cash registers, filterable by display name pattern, enabled state and
 * organizational units, and ordered by the SortInfo entries.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegisterPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts as an empty list, so an unsorted request needs no extra setup and sort
        /// keys can be appended directly.
        /// </summary>
        public GetCashRegisterPageRequest()
        {
            SortInfo = new List<CashRegisterSortInfo>();
        }

        public required int Count { get; set; }

        public Optional<string> DisplayNamePattern { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<BoolFilterOptions> IsEnabledOptions { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public IList<CashRegisterSortInfo> SortInfo { get; set; }
    }
}
