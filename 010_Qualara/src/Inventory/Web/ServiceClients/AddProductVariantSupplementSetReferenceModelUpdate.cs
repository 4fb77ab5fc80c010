/*
 * Adds a supplement set reference, given by its required id, to a product variant.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductVariantSupplementSetReferenceModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public required int SupplementSetId { get; set; }
}
