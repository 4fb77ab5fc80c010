/*
 * Adds a barcode to a product; Code is required, and SupplierId wraps a nullable int in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductBarCodeModelUpdate : IModelUpdateContract<ProductUpdateModel>
{
    public required string Code { get; set; }
    public Optional<int?> SupplierId { get; set; }
}
