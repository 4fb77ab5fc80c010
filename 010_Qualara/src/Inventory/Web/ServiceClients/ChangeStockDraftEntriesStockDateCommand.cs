/*
 * Request-and-command contract that sets one StockDate on entries of a stock draft; Filter,
 * StockDate and StockDraftId must be set by the initializer, while DraftEntryIds is Optional.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockDraftEntriesStockDateCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<EntryIds> DraftEntryIds { get; set; }
    public required DraftEntryFilter Filter { get; set; }
    public required System.DateTimeOffset StockDate { get; set; }
    public required int StockDraftId { get; set; }
}
