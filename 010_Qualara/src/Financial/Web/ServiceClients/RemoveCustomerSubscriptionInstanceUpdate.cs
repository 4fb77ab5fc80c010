// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes one customer subscription instance, named by EntityId.
/// </summary>
public class RemoveCustomerSubscriptionInstanceUpdate : IModelUpdateContract<CustomerSubscription>
{
    public required int EntityId { get; set; }
}
