using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// All Optional members that are left unset add no restriction, while every set filter further
    /// narrows the page.
    /// </summary>
    public class GetProductInfoPageRequest: IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Specifies product categories to which the resulted product infos must belong.
        /// </summary>
        public Optional<List<int>> CategoryIds { get; set; }

        /// <summary>
        /// Specifies the maximal number of returned product instructions. Useful if a client needs to load a lot of items (such as 1000 e.g.). In this case, client has to call the method several times (with incremented offset).
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// If specified, the operation is restricted only to products with given IDs. Other products are excluded.
        /// </summary>
        public Optional<IList<int>> Ids { get; set; }

        /// <summary>
        /// If true, also disabled product infos are loaded.
        /// </summary>
        public Optional<bool> IncludeDisabled { get; set; }

        /// <summary>
        /// If true, also product infos hidden in cash register are loaded.
        /// </summary>
        public Optional<bool> IncludeHiddenInCashRegister { get; set; }
        /// <summary>
        /// When unset or false, the page does not carry the overall entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        /// <summary>
        /// If true, also shadow entries are loaded.
        /// </summary>
        public Optional<bool> IncludeShadow { get; set; }

        /// <summary>
        /// If set, products will be filtered by the defined inclusions.
        /// </summary>
        public Optional<ProductsInclusiveFilter> InclusiveFilter { get; set; }

        /// <summary>
        /// Specifies how deleted entries are handled in the search.
        /// </summary>
        public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }

        /// <summary>
        /// If specified, the operation is restricted only to product infos with a revision time greater than this time value.
        /// </summary>
        public Optional<DateTimeOffset> ModifiedAfter { get; set; }

        /// <summary>
        /// Specifies the progress of the load operation. If client needs to read several pages in sequence, it should uses overallEntriesCount field of the last received page.
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// If true, the operation is restricted only to product records marked as phased out or as replaced by other product record.
        /// </summary>
        public Optional<bool> OnlyPhasedOut { get; set; }

        /// <summary>
        /// ID of organization unit in which availability for instances should be determined. If using product filter with stock availability, also instance search will take this ou into account.
        /// </summary>
        public Optional<int> OrganizationUnitId { get; set; }

        /// <summary>
        /// Value indicating the number of entries loaded for the known page of product categories. If using it, it is enough to load the product categories corresponding to this request only when offset is zero.
        /// </summary>
        public Optional<int> OverallOriginalEntriesCount { get; set; }

        /// <summary>
        /// If specified, the operation is restricted only to products matching a given text pattern. Note that different characters of the pattern are anded together. Only product with names or other identifiers containing all query characters are matched.
        /// </summary>
        public Optional<string> SearchPattern { get; set; }
        /// <summary>
        /// If specified, the operation is restricted only to product matching the given search tags. These are IDs of StockOperationPresejt
        /// </summary>
        public Optional<IList<int>> SearchTagIds { get; set; }

        /// <summary>
        /// Specifies the sort order of the operation result.
        /// </summary>
        public IList<ProductSortInfo> SortInfo { get; set; } = new List<ProductSortInfo>();

        /// <summary>
        /// When OrganizationUnitId is also set, stock availability is evaluated in that unit.
        /// </summary>
        public Optional<ProductStockAvailabilityFilter> StockAvailabilityFilter { get; set; }

        /// <summary>
        /// Supplier IDs in which the restricted products must be present.
        /// </summary>
        public Optional<IList<int>> SupplierActorIds { get; set; }
        /// <summary>
        /// Types takes a concrete List where the other id filters take an IList.
        /// </summary>
        public Optional<List<ProductKind>> Types { get; set; }
        /// <summary>
        /// If true, restricted products will include products that match the AdditionalDisplayName field. This is used for locations (stocks, car repair departments), not final products.
        /// </summary>
        public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
    }
}
