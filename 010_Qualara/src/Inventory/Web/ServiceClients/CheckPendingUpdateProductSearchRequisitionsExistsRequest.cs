/*
 * Request with no members; its type alone is the whole message.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckPendingUpdateProductSearchRequisitionsExistsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
