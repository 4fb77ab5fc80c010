/*
 * Command reporting that an outgoing payment file at the given path was not saved, with the error
 * text, the agent profile and the app instance.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class NotifyOutgoingPaymentFileNotSavedCommand : ICommand
{
    public required int AgentProfileId { get; set; }

    public required string AppInstanceId { get; set; }

    public required string Error { get; set; }

    public required string FilePath { get; set; }
}
