/*
 * Paged gift card query that implements both IRequest and IGetEntryPageRequestBase. Offset and
 * Count are required, while every filter is wrapped in Optional, so a caller sets only the
 * criteria it needs. Range filters use nullable bounds, and the date filters come in two shapes:
 * Range of DateTimeOffset and NullableDateRangeFilter. SortInfo is a plain list that the
 * constructor initializes.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGiftCardPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// The bounds are nullable decimals, so each end of the range can hold no value.
        /// </summary>
        public Optional<Range<decimal?>> AmountRange { get; set; }

        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAtRange { get; set; }
        public Optional<GiftCardCreationSourceModel> CreationSource { get; set; }
        public Optional<BoolFilterOptions> DiscardedOptions { get; set; }
        public Optional<IList<string>> ExternalReferences { get; set; }
        public Optional<IList<int>> GiftCardTypeIds { get; set; }
        public Optional<string> IdentifierPattern { get; set; }

        /// <summary>
        /// Nullable bool rather than Optional, so it has three states: true, false and null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<DateTimeOffset> ModifiedAfter { get; set; }

        public required int Offset { get; set; }
        /// <summary>
        /// A single organizational unit id sits beside the list form below; both are separate
        /// Optional members.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<Range<decimal?>> RemainingAmountRange { get; set; }
        public Optional<string> SearchPattern { get; set; }
        public Optional<NullableDateRangeFilter> SoldAt { get; set; }
        public Optional<IList<int>> SoldInOuIds { get; set; }
        /// <summary>
        /// Not wrapped in Optional; it starts as an empty list, and entries are added in the order
        /// the caller wants them applied.
        /// </summary>
        public IList<GiftCardSortInfo> SortInfo { get; set; }
        public Optional<NullableDateRangeFilter> UsedAt { get; set; }
        public Optional<string> WebCodePattern { get; set; }
        public Optional<IList<int>> WithdrawOuIds { get; set; }

        public GetGiftCardPageRequest()
        {
            // Keeps SortInfo non-null for callers that add to it directly after construction.
            SortInfo = new List<GiftCardSortInfo>();
        }
    }
}
