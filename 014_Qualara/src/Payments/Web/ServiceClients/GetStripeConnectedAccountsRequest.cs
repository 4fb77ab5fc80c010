/*
 * Request contract that names one Stripe account by required integer id, for its connected
 * accounts.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetStripeConnectedAccountsRequest : IRequest
{
    public required int AccountId { get; set; }
}
