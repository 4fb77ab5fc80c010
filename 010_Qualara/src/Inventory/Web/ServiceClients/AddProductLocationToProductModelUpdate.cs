/*
 * Adds a product location, given by its required id, to a product.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductLocationToProductModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public required int ProductLocationId { get; set; }
}
