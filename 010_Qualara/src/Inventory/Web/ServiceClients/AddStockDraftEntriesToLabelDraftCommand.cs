/*
 * Command that adds entries of a stock draft to a label draft, picked by a required filter plus
 * Optional entry ids and Optional candidate items.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddStockDraftEntriesToLabelDraftCommand : ICommand
{
    public Optional<EntryIds> DraftEntryIds { get; set; }
    public required DraftEntryFilter Filter { get; set; }
    public Optional<IReadOnlyList<LabelDraftEntryCandidateItem>> Items { get; set; }
    public required int LabelDraftId { get; set; }
    public required int StockDraftId { get; set; }
}
