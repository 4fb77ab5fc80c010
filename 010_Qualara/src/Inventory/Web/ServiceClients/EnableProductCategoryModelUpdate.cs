/*
 * Empty marker type that binds the model update contract to ProductCategory.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;
public class EnableProductCategoryModelUpdate: IModelUpdateContract<ProductCategory>
{ 
}
