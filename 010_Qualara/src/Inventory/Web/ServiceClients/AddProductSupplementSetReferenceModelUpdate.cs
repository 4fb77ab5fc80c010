/*
 * Adds a supplement set reference, given by its required id, to a product.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductSupplementSetReferenceModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public required int SupplementSetId { get; set; }
}
