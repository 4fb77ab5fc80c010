/*
 * Command to print one media item through an agent profile, both identified by required ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintMediaItemCommand : ICommand
{
    public required int AgentProfileId { get; set; }
    public required int MediaItemId { get; set; }
}
