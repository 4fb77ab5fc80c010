/*
 * Carries a required integer option id as an update contract for a SalesSubscription model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSalesSubscriptionRentalOptionUpdate : IModelUpdateContract<SalesSubscription>
{
    public required int OptionId { get; set; }
}
