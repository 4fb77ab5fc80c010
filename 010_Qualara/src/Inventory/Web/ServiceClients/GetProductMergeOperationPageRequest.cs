/*
 * Carries paging, sorting and filtering parameters for a page of product merge operations. Offset
 * and Count are required. The filters on users, source and destination products, creation and
 * update dates, and the delete-source option are Optional. SortInfo starts as an empty list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductMergeOperationPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<IList<int>> CreatedByUserIds { get; set; }

        /// <summary>
        /// Takes a BoolFilterOptions rather than a bool, the same way the product instance page
        /// request filters its yes-or-no flags.
        /// </summary>
        public Optional<BoolFilterOptions> DeleteSourceProductAfterMergeOptions { get; set; }

        public Optional<IList<int>> DestinationProductIds { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public IList<ProductMergeOperationSortInfo> SortInfo { get; set; }

        public Optional<IList<int>> SourceProductIds { get; set; }

        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

        public Optional<IList<int>> UpdatedByUserIds { get; set; }

        public GetProductMergeOperationPageRequest()
        {
            SortInfo = new List<ProductMergeOperationSortInfo>();
        }
    }
}
