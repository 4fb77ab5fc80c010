/*
 * Draft entry filter: an optional entry id selection plus a nullable filter object.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class FilterCriteria
{
    public Optional<EntryIds> DraftEntryIds { get; set; }
    public DraftEntryFilter? Filter { get; set; }
}
