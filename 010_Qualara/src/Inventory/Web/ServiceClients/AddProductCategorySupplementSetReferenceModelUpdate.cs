/*
 * Adds a supplement set reference, given by its required id, to a product category.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductCategorySupplementSetReferenceModelUpdate : IModelUpdateContract<ProductCategory>
{
    public required int SupplementSetId { get; set; }
}
