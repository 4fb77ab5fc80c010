using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Optional filters are skipped when unset. The Include flags widen the result beyond the default
/// set.
/// </summary>
public class GetCashRegisterProductProjectionPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }

    public Optional<List<int>> CategoryIds { get; set; }

    /// <summary>
    /// Specifies the amount of entries to return (page size).
    /// </summary>
    public required int Count { get; set; }

    public Optional<IList<int>> Ids { get; set; }

    public Optional<bool> IncludeDisabled { get; set; }

    public Optional<bool> IncludeHiddenInCashRegister { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<bool> IncludeShadow { get; set; }

    public Optional<ProductsInclusiveFilter> InclusiveFilter { get; set; }

    /// <summary>
    /// Three-state option for including, excluding or only returning deleted products.
    /// </summary>
    public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }

    public Optional<DateTimeOffset> ModifiedAfter { get; set; }

    /// <summary>
    /// Specifies the offset for results, allowing pagination by skipping a specific number of entries from the beginning.
    /// </summary>
    public required int Offset { get; set; }

    public Optional<bool> OnlyPhasedOut { get; set; }

    public Optional<int> OrganizationUnitId { get; set; }

    /// <summary>
    /// Looks like a total passed in from an earlier page. Unset sends none.
    /// </summary>
    public Optional<int> OverallOriginalEntriesCount { get; set; }

    public Optional<CashRegisterProductProjectionProperties> PropertiesToLoad { get; set; }

    public Optional<string?> SearchPattern { get; set; }

    /// <summary>
    /// Set to null and unset are distinct values.
    /// </summary>
    public Optional<IList<int>?> SearchTagIds { get; set; }

    /// <summary>
    /// Provides sorting criteria for the result set.
    /// </summary>
    public IList<ProductSortInfo> SortInfo { get; set; } = [];

    public Optional<ProductStockAvailabilityFilter> StockAvailabilityFilter { get; set; }

    public Optional<IList<int>> SupplierActorIds { get; set; }

    public Optional<List<ProductKind>> Types { get; set; }

    public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
}
