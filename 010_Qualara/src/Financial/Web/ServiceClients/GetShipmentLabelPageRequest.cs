/*
 * Page request for shipment labels, with required Count and Offset and an optional read-only list
 * of label ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetShipmentLabelPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts empty, so a request with no sort entries carries an empty list rather
        /// than null.
        /// </summary>
        public GetShipmentLabelPageRequest()
        {
            SortInfo = new List<ShipmentLabelSortInfo>();
        }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<IReadOnlyList<int>> ShipmentLabelIds { get; set; }

        public IList<ShipmentLabelSortInfo> SortInfo { get; set; }
    }
}
