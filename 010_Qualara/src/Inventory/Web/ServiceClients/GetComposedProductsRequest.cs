/*
 * Composed products request for one product, identified by a required id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetComposedProductsRequest : IRequest
{
    public required int ProductId { get; set; }
}
