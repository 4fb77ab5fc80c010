/*
 * Command carrying the required customer subscription id whose synchronization is retried.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RetryCustomerSubscriptionSynchronizationToBillwerkCommand : ICommand
{
    public required int CustomerSubscriptionId { get; set; }
}
