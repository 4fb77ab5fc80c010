/*
 * Request with a single required BatchId Guid, set by the object initializer.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckSendProductInstanceMessageRequisitionsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required System.Guid BatchId { get; set; }
}
