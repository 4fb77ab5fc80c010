/*
 * Request contract that selects one Vipps merchant callback QR by its required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsMerchantCallbackQrRequest : IRequest
{
    public required int MerchantCallbackQrId { get; set; }
}
