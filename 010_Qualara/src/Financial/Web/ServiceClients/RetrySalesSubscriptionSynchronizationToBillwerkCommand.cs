/*
 * Command carrying the required subscription id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RetrySalesSubscriptionSynchronizationToBillwerkCommand : ICommand
{
    public required int SubscriptionId { get; set; }
}
