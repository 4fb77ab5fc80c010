/*
 * Request with a required RelatedEntityId and an Optional array of InventoryDataExistenceKind
 * values in RelatedEntitiesToCheck.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckInventoryDataExistenceRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<InventoryDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }
    public required int RelatedEntityId { get; set; }
}
