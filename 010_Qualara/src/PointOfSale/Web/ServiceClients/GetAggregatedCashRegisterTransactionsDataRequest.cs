/*
 * Requests cash register transaction data aggregated over the listed organizational units and a
 * date-time range; both the Id list and the range are required.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAggregatedCashRegisterTransactionsDataRequest : IRequest
    {
        public required IList<int> OrganizationalUnitIds { get; set; }

        public required Range<System.DateTimeOffset> TransactionDateTimeRange { get; set; }
    }
}
