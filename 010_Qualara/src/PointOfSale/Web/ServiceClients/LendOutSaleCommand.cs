/*
 * Command to lend out the sale with the given id, optionally naming an agent profile.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LendOutSaleCommand : ICommand
{
    public Optional<int> AgentProfileId { get; set; }

    public required int SaleId { get; set; }
}
