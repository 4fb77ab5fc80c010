/*
 * Marker type with no members that binds the model update contract to ProductAttributeUpdateModel.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class EnableProductAttributeModelUpdate: IModelUpdateContract<ProductAttributeUpdateModel>
{
}
