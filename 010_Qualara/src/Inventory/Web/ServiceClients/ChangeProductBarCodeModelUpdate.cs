/*
 * Change to one product bar code, addressed by the required BarCodeId, with an optional code and a
 * nullable supplier id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductBarCodeModelUpdate
    : IModelUpdateContract<ProductUpdateModel>
{
    public required int BarCodeId { get; set; }
    public Optional<string> Code { get; set; }
    public Optional<int?> SupplierId { get; set; }
}
