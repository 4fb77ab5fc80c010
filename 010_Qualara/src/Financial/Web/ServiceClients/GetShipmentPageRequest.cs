/*
 * Page request for shipments, with required Count and Offset and an optional SaleOrderId narrowing
 * them to one order.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetShipmentPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts empty, so a request without sort entries carries an empty list, not
        /// null.
        /// </summary>
        public GetShipmentPageRequest()
        {
            SortInfo = new List<ShipmentSortInfo>();
        }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<int> SaleOrderId { get; set; }

        public IList<ShipmentSortInfo> SortInfo { get; set; }
    }
}
