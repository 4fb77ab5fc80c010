/*
 * Adds an image to a product variant. MediaItemId is required, but Order is not, so it stays 0
 * unless it is set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductVariantImageModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public Optional<string> AlternativeText { get; set; }
    public Optional<bool> IsPrimary { get; set; }
    public required int MediaItemId { get; set; }
    public int Order { get; set; }
}
