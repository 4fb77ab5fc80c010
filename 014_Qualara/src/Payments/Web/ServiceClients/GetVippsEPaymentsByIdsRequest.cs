/*
 * Request contract that carries a required read-only list of Vipps e-payment ids to fetch.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsEPaymentsByIdsRequest : IRequest
{
    public required IReadOnlyList<int> Ids { get; set; }
}
