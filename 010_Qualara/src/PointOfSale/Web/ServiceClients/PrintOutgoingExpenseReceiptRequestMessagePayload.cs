/*
 * Push payload pairing an agent profile id with the full outgoing expense whose receipt is to be
 * printed.
 */
using Qualara.Core.Contract.Api.Push;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintOutgoingExpenseReceiptRequestMessagePayload : IPushMessagePayload
{
    public int AgentProfileId { get; set; } // cannot be optional

    public OutgoingExpense OutgoingExpense { get; set; }
}
