/*
 * Command that assigns a product location to entries of a stock draft, chosen by a required filter
 * plus Optional entry ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddLocationToProductsCommand : ICommand
{
    public Optional<EntryIds> DraftEntryIds { get; set; }
    public required DraftEntryFilter Filter { get; set; }
    public required int ProductLocationId { get; set; }
    public required int StockDraftId { get; set; }
}
