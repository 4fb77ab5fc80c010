/*
 * Request contract that looks up a merchant callback QR by its string GlobalId and required sales
 * unit id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsMerchantCallbackQrByGlobalIdRequest : IRequest
{
    public required string GlobalId { get; set; }

    public required int SalesUniId { get; set; }
}
