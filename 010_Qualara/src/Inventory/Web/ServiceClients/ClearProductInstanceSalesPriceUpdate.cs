/*
 * Model update for ProductInstanceModel with no members, so its type is the whole message.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearProductInstanceSalesPriceUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductInstanceModel>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
