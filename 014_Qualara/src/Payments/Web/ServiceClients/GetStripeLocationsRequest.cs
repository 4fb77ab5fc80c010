/*
 * Request contract that carries a required Stripe account id for a query of locations.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetStripeLocationsRequest : IRequest
{
    public required int AccountId { get; set; }
}
