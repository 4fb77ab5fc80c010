/*
 * Command to open the cash drawer of a cash register, naming the operator and the agent profile.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OpenCashDrawerCommand : ICommand
{
    public required int AgentProfileId { get; set; }

    public required int CashRegisterId { get; set; }

    public required int OperatorId { get; set; }
}
