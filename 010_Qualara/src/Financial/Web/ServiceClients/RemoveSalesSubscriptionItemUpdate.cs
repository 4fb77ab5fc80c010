/*
 * Carries a required integer item id as an update contract for a SalesSubscription model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSalesSubscriptionItemUpdate : IModelUpdateContract<SalesSubscription>
{
    public required int ItemId { get; set; }
}
