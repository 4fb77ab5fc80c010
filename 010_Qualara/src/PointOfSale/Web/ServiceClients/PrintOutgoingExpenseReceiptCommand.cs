/*
 * Command to print the receipt of an outgoing expense through the given agent profile.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintOutgoingExpenseReceiptCommand : ICommand
{
    public required int AgentProfileId { get; set; }
    public required int OutgoingExpenseId { get; set; }
}
