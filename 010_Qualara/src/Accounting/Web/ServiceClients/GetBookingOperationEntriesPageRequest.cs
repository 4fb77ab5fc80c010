/*
 * Carries the parameters for fetching one page of financial entries tied to booking operations:
 * paging fields plus a long list of filters. Count and Offset are required members, so an object
 * initializer that leaves either out does not compile. Every filter is typed as Optional<T>, while
 * IncludeOverallEntryCount is a plain nullable bool. The matching result type returns
 * OverallEntryCount as a nullable int.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Shares Count, Offset and IncludeOverallEntryCount with each other IGetEntryPageRequestBase
    /// class in this namespace.
    /// </summary>
    public class GetBookingOperationEntriesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public Optional<int> ActorId { get; set; }
        public Optional<string> AlternativeAppendixNumber { get; set; }
        /// <summary>
        /// Amount, Credit and Debit are separate ranges over nullable decimals, so each one can be
        /// bounded on its own.
        /// </summary>
        public Optional<Range<decimal?>> Amount { get; set; }
        public Optional<Range<DateTimeOffset?>> AppendixCreatedAt { get; set; }
        public Optional<int> AppendixId { get; set; }
        public Optional<int> AppendixNumber { get; set; }
        public Optional<NullableEntityIdFilter> AppendixRelatedActorId { get; set; }
        public Optional<AppendixAttachmentExistenceOptions> AttachmentsExistence { get; set; }
        /// <summary>
        /// BelongsToProductInstanceIds, ProductInstanceIds and RelatedProductInstanceIds are three
        /// distinct properties, so setting one leaves the others unset.
        /// </summary>
        public Optional<IList<int>> BelongsToProductInstanceIds { get; set; }
        public Optional<Range<DateTimeOffset?>> BookedAt { get; set; }
        public Optional<IList<int>> BookedByUserIds { get; set; }
        public Optional<int> BookingOperationId { get; set; }
        public Optional<IList<int>> BookingOperationNumbers { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<Range<decimal?>> Credit { get; set; }
        public Optional<IList<int>> CurrencyIds { get; set; }
        public Optional<Range<decimal?>> CurrencyRate { get; set; }
        public Optional<Range<decimal?>> Debit { get; set; }
        public Optional<string> Description { get; set; }
        public Optional<IList<int>> DraftIds { get; set; }
        /// <summary>
        /// DueDate uses NullableDateRangeFilter, whereas the other date filters here use a Range of
        /// nullable DateTimeOffset.
        /// </summary>
        public Optional<NullableDateRangeFilter> DueDate { get; set; }
        public Optional<IList<int>> EntryTypeIds { get; set; }
        public Optional<FinancialEntryExternalReference> ExternalReference { get; set; }
        public Optional<string> FinancialAccountDisplayName { get; set; }
        public Optional<IList<int>> FinancialAccountIds { get; set; }
        public Optional<Range<int?>> FinancialAccountNumber { get; set; }
        public Optional<Range<DateTimeOffset?>> FinancialDate { get; set; }
        public Optional<BoolFilterOptions> HasProductInstanceOptions { get; set; }
        public Optional<bool> IncludeAppendixRelatedActors { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<string> InvoiceIdentifier { get; set; }
        public Optional<int> MetadataRecordId { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<IList<ProductInstanceEntryKind>> ProductInstanceEntryKinds { get; set; }
        public Optional<IList<int>> ProductInstanceIds { get; set; }
        public Optional<IList<int>> RelatedProductInstanceIds { get; set; }
        public Optional<int> UserId { get; set; }
        public Optional<IList<int>> VatTypeIds { get; set; }
    }
}
