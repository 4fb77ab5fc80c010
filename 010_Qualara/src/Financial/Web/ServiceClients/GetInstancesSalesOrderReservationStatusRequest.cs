/*
 * Request that carries required product instance ids and an optional list of sales order ids to
 * except.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInstancesSalesOrderReservationStatusRequest : IRequest
    {
        public required IList<int> ProductInstanceIds { get; set; }
        /// <summary>
        /// Wrapped in Optional, so it can be left out while ProductInstanceIds stays mandatory.
        /// </summary>
        public Optional<IList<int>> SalesOrderIdsToExcept { get; set; }
    }
}
