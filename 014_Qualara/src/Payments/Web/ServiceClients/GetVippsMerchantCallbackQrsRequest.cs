/*
 * Request contract that names one Vipps sales unit by required id, to list its callback QRs.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsMerchantCallbackQrsRequest : IRequest
{
    public required int VippsSalesUnitId { get; set; }
}
