/*
 * Optional change to a product attribute's boolean preference for color indication in grids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeBooleanPreferencesModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<bool> UseColorIndicationInGrid { get; set; }
}
