/*
 * Request that carries a required list of product ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetProductUpcomingDeliveryInfosRequest : IRequest
{
    public required IList<int> ProductIds { get; set; }
}
