/*
 * Command that reports a status code and message for an agent app instance; all three values are
 * required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class NotifyAgentAppStatusSatCommand : ICommand
{
    public required string AppInstanceId { get; set; }

    public required string Code { get; set; }

    public required string Message { get; set; }
}
