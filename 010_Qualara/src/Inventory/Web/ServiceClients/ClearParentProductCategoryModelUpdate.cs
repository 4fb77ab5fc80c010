/*
 * Model update for ProductCategory with no members; its type alone carries the change.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearParentProductCategoryModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductCategory>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
