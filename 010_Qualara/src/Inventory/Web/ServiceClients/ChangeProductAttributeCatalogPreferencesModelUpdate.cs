/*
 * Optional change to the catalog system name in a product attribute's preferences.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductAttributeCatalogPreferencesModelUpdate
    : IModelUpdateContract<ProductAttributeUpdateModel>
{
    public Optional<string> CatalogSystemName { get; set; }
}
