/*
 * Request contract that carries a required Stripe account id for a query of terminals.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetStripeTerminalsRequest : IRequest
{
    public required int AccountId { get; set; }
}
