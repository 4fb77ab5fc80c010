/*
 * Command reporting that the status with the given code was cleared on an agent app instance.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class NotifyAgentAppStatusClearedCommand : ICommand
{
    public required string AppInstanceId { get; set; }

    public required string Code { get; set; }
}
