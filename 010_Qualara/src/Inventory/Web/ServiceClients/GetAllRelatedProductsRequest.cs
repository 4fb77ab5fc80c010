/*
 * Related products request: a required product id, with an optional instance id and a flag for
 * category-related products.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllRelatedProductsRequest : IRequest
{
    public Optional<bool> IncludeCategoryRelatedProducts { get; set; }

    public required int ProductId { get; set; }

    public Optional<int> ProductInstanceId { get; set; }
}
