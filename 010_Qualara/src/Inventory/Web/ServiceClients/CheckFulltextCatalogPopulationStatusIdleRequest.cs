/*
 * Request with no members; the type itself is the whole message.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckFulltextCatalogPopulationStatusIdleRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
