/*
 * Describes one page of draft entries to fetch. It has a required Count and Offset, a list of sort
 * criteria, and many optional filters on appendix, amounts, accounts, dates, flags and
 * organizational units. PropertiesToLoad is also optional and sits among the filters.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftEntriesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public IList<DraftEntrySortInfo> SortInfo { get; set; }
        public Optional<int> ActorId { get; set; }
        public Optional<string> AlternativeAppendixNumberPattern { get; set; }
        public Optional<Range<decimal?>> AmountFilter { get; set; }
        public Optional<int> AppendixId { get; set; }
        public Optional<IList<int>> AppendixNumbers { get; set; }
        public Optional<AppendixAttachmentExistenceOptions> AttachmentsExistence { get; set; }
        public Optional<IList<int>> ContraFinancialAccountIds { get; set; }
        public Optional<Range<decimal?>> CreditFilter { get; set; }
        public Optional<Range<decimal?>> DebitFilter { get; set; }
        public Optional<IList<int>> DraftFlowIds { get; set; }
        /// <summary>
        /// DraftId and DraftIds are separate properties, one holding a single id and the other a
        /// list, and each is optional.
        /// </summary>
        public Optional<int> DraftId { get; set; }
        public Optional<IList<int>> DraftIds { get; set; }
        public Optional<NullableDateRangeFilter> DueDate { get; set; }
        public Optional<IList<int>> EntryTypeIds { get; set; }
        public Optional<FinancialEntryExternalReference> ExternalReference { get; set; }
        public Optional<IList<int>> FinancialAccountIds { get; set; }
        /// <summary>
        /// The financial date limits are two Optional DateTimeOffset values rather than a Range, so
        /// either end can be set alone.
        /// </summary>
        public Optional<DateTimeOffset> FinancialDateFrom { get; set; }
        public Optional<DateTimeOffset> FinancialDateTo { get; set; }
        /// <summary>
        /// IncludeBooked is an Optional bool, while IsBookedOptions is an Optional
        /// BoolFilterOptions. Both relate to booked state and can be set independently.
        /// </summary>
        public Optional<bool> IncludeBooked { get; set; }
        public Optional<string> InvoiceIdentifierPattern { get; set; }
        public Optional<BoolFilterOptions> IsBookedOptions { get; set; }
        public Optional<BoolFilterOptions> IsProtected { get; set; }
        public Optional<BoolFilterOptions> IsSystem { get; set; }
        public Optional<BoolFilterOptions> IsValidFilter { get; set; }
        public Optional<int> MetadataOrganizationalUnitId { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<DraftEntryPropertiesToLoad> PropertiesToLoad { get; set; }
        public Optional<string> RequisitionNumberPattern { get; set; }
        
        public GetDraftEntriesPageRequest()
        {
            // SortInfo starts empty rather than null, so criteria can be added without creating
            // the list first.
            SortInfo = new List<DraftEntrySortInfo>();
        }
    }
}
