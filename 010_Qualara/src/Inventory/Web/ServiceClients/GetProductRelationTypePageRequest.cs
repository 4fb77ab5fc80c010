namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Request model to get page of ProductRelationTypes from inventory aggregate
/// </summary>
public class GetProductRelationTypePageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Max entries count to get from page
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// ProductRelationType created at filter
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    /// <summary>
    /// ProductRelationType createdByUser filter
    /// </summary>
    public Optional<IList<int>> CreatedByUserIds { get; set; }

    /// <summary>
    /// DisplayName of entity
    /// </summary>
    public Optional<string> DisplayNamePattern { get; set; }

    /// <summary>
    /// Get overall entries count
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Entries offset
    /// </summary>
    public required int Offset { get; set; }

    /// <summary>
    /// Sort info for ProductRelationType entity
    /// </summary>
    public IList<ProductRelationTypeSortInfo> SortInfo { get; set; }

    /// <summary>
    /// SystemName of entity
    /// </summary>
    public Optional<string> SystemNamePattern { get; set; }

    /// <summary>
    /// ProductRelationType updated at filter
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

    /// <summary>
    /// ProductRelationType updatedByUser filter
    /// </summary>
    public Optional<IList<int>> UpdatedByUserIds { get; set; }

    /// <summary>
    /// Default ctor
    /// </summary>
    public GetProductRelationTypePageRequest()
    {
        // This gives SortInfo an empty list so callers can append sort entries without creating
        // one, and so an unsorted request still carries a list rather than null.
        this.SortInfo = new List<ProductRelationTypeSortInfo>();
    }
}
