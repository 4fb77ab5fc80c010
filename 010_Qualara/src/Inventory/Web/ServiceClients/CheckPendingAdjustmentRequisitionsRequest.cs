/*
 * Request with no members, so it carries nothing beyond its type.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckPendingAdjustmentRequisitionsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
}
