/*
 * Empty marker type that binds the model update contract to ProductUpdateModel.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class EnableProductModelUpdate: IModelUpdateContract<ProductUpdateModel>
{
}
