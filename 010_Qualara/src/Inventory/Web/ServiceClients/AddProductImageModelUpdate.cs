/*
 * Adds an image to a product from a media item. MediaItemId is required, but Order is not, so it
 * stays 0 when left out of the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductImageModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public Optional<string> AlternativeText { get; set; }
    public Optional<bool> IsPrimary { get; set; }
    public required int MediaItemId { get; set; }
    public int Order { get; set; }
}
