/*
 * Stock drafts info request in which every filter is optional: owning organizational unit, unit
 * ids, description and display name patterns, kinds, and numeric ranges.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAllStockDraftsInfoRequest : IRequest
{
    public Optional<int> BelongsToOrganizationalUnitId { get; set; }

    public Optional<string?> DescriptionPattern { get; set; }
    public Optional<string?> DisplayNamePattern { get; set; }

    /// <summary>
    /// The entry count and draft number filters are decimal ranges with nullable bounds.
    /// </summary>
    public Optional<Range<decimal?>?> DraftEntriesCountFilter { get; set; }

    /// <summary>
    /// Filters stock drafts by their kinds.
    /// </summary>
    public Optional<IReadOnlyList<StockDraftKind>?> DraftKindFilter { get; set; }

    public Optional<Range<decimal?>?> DraftNoFilter { get; set; }

    public Optional<IList<int>?> OrganizationalUnitIds { get; set; }
}
