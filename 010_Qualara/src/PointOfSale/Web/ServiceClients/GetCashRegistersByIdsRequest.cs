/*
 * Asks for the cash registers whose Ids appear in the required Ids list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegistersByIdsRequest : IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
