/*
 * Request contract that carries a required Stripe account id for a terminal connection token.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetStripeTerminalConnectionTokenRequest : IRequest
{
    public required int AccountId { get; set; }
}
