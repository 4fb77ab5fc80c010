/*
 * Request contract that selects one Vipps agreement by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsAgreementRequest : IRequest
{
    public required int Id { get; set; }
}
