/*
 * Push message payload that carries a newly created outgoing expense and an agent profile id.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OutgoingExpenseCreatedMessagePayload : IPushMessagePayload
{
    public int AgentProfileId { get; set; }

    public OutgoingExpense OutgoingExpense { get; set; }
}
