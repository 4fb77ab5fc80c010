/*
 * Requests one page of cash register transactions, filterable by register Ids, organizational
 * units and a transaction date range whose bounds are nullable, ordered by SortInfo.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegisterTransactionPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts as an empty list, so it is non-null after construction and sort keys can
        /// be added straight away.
        /// </summary>
        public GetCashRegisterTransactionPageRequest()
        {
            SortInfo = new List<CashRegisterTransactionSortInfo>();
        }

        public Optional<IList<int>> CashRegisterIds { get; set; }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public IList<CashRegisterTransactionSortInfo> SortInfo { get; set; }

        public Optional<Range<System.DateTimeOffset?>> TransactionDate { get; set; }
    }
}
