/*
 * Request for the requisitions that convert one product to non-stock, keyed by a required product
 * id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetConvertToNonStockProductRequisitionsRequest : IRequest
{
    public required int ProductId { get; set; }
}
