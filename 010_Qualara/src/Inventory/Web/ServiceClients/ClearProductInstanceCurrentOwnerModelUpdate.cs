/*
 * Model update for ProductInstanceModel with no members; its type alone carries the change.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearProductInstanceCurrentOwnerModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductInstanceModel>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
