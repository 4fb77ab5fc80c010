/*
 * Model update for ProductUpdateModel with no members, so its type is the whole message.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearProductAggregatedPrintUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
