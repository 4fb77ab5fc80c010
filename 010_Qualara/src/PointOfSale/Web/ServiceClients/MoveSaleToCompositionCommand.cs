/*
 * Command that moves the sale with the given id to composition, optionally naming an agent
 * profile.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MoveSaleToCompositionCommand : ICommand
{
    public Optional<int> AgentProfileId { get; set; }

    public required int SaleId { get; set; }
}
