/*
 * Request with a single required ProductInstanceId, set through the object initializer.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckProductInstanceHasInventoryEntriesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int ProductInstanceId { get; set; }
}
