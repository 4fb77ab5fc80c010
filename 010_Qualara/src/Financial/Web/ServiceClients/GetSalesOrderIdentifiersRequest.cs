/*
 * Request for sales order identifiers, given a required list of ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderIdentifiersRequest : IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
