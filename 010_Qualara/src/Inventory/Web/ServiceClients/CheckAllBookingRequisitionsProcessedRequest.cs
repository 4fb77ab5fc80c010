/*
 * Request carrying an AppendixId wrapped in Optional, so the caller may leave it unset.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckAllBookingRequisitionsProcessedRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<int> AppendixId { get; set; }
}
