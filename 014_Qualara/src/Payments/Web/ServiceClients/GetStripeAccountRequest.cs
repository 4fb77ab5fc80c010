/*
 * Request contract that selects a single Stripe account by its required integer id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetStripeAccountRequest : IRequest
{
    public required int StripeAccountId { get; set; }
}
