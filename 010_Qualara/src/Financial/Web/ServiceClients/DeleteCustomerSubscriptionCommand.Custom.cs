/*
 * Request to delete a customer subscription by entity id, returning a
 * DeleteCustomerSubscriptionResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteCustomerSubscriptionCommand : ICommandWithResult<DeleteCustomerSubscriptionResult>
{
    public required int EntityId { get; set; }
}
