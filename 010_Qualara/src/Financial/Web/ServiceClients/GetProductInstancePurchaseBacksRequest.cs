/*
 * Request that identifies one product instance by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetProductInstancePurchaseBacksRequest : IRequest
{
    public required int ProductInstanceId { get; set; }
}
