/*
 * Request with a required InstanceId and a required Range of DateTimeOffset values, both set by
 * the initializer.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckInstanceCanBeRentedRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int InstanceId { get; set; }
    public required Qualara.Core.Contract.Api.Range<System.DateTimeOffset> Range { get; set; }
}
