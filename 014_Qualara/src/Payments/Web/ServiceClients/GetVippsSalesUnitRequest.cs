/*
 * Request contract that selects one Vipps sales unit by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsSalesUnitRequest : IRequest
{
    public required int Id { get; set; }
}
