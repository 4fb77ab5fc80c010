/*
 * Entry id selection: a kind plus optional include and exclude id lists, all freely settable.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class EntryIds
{
    public Optional<IReadOnlyList<int>> ExcludeEntryIds { get; set; }
    public Optional<IReadOnlyList<int>> IncludeEntryIds { get; set; }
    public EntryIdsKind Kind { get; set; }
}
