/*
 * Command to open a media item on the given agent profile.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OpenMediaItemOnAgentCommand : ICommand
{
    public required int AgentProfileId { get; set; }

    public required int MediaItemId { get; set; }
}
