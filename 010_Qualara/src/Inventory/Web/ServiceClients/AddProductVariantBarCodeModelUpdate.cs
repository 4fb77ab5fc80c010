/*
 * Adds a barcode to a product variant, with the same shape as the product barcode update;
 * SupplierId wraps a nullable int in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductVariantBarCodeModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
{
    public required string Code { get; set; }
    public Optional<int?> SupplierId { get; set; }
}
