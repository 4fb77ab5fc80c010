/*
 * Model update for ProductUpdateModel with the same two required members as the
 * description-resource update: CultureName and OuId.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearProductDisplayNameResourceUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required string CultureName { get; set; }
    public required int OuId { get; set; }
}
