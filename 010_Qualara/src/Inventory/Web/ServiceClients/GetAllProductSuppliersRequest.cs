/*
 * Request for all suppliers of one product, identified by a required product id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllProductSuppliersRequest : IRequest
{
    public required int ProductId { get; set; }
}
