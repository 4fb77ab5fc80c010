/*
 * Request contract with no parameters, used to ask for the Stripe accounts list.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetStripeAccountsRequest : IRequest;
