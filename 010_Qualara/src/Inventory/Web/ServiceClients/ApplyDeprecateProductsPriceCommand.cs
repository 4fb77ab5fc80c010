/*
 * Command with no result that carries a required percent and a required stock draft id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApplyDeprecateProductsPriceCommand : ICommand
{
    public required decimal Percent { get; set; }
    public required int StockDraftId { get; set; }
}
