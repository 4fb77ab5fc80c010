/*
 * Lists the filters for fetching draft entries without paging: there is no Count, Offset or sort
 * list, and every property is optional. Many filters match GetDraftEntriesPageRequest, while
 * EndOfYearOperationId, EntryKind and InstanceIds are not in the page request.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetDraftEntriesRequest : IRequest
{
    public Optional<int> ActorId {get;set;}
    public Optional<string> AlternativeAppendixNumberPattern {get;set;}
    public Optional<Range<decimal?>> AmountFilter {get; set;}
    public Optional<IList<int>> AppendixNumbers {get;set;}
    public Optional<AppendixAttachmentExistenceOptions> AttachmentsExistence {get;set;}
    public Optional<IList<int>> ContraFinancialAccountIds {get;set;}
    public Optional<Range<decimal?>> CreditFilter {get; set;}
    public Optional<Range<decimal?>> DebitFilter {get; set;}
    public Optional<int> DraftId {get;set;}
    public Optional<NullableDateRangeFilter> DueDate {get;set;}
    public Optional<int> EndOfYearOperationId { get; set; }
    public Optional<EntryKind> EntryKind {get;set;}
    public Optional<IList<int>> EntryTypeIds {get;set;}
    public Optional<IList<int>> FinancialAccountIds {get;set;}
    /// <summary>
    /// As in the page request, the financial date limits are two separate optional values, not a
    /// Range.
    /// </summary>
    public Optional<DateTimeOffset> FinancialDateFrom {get; set;}
    public Optional<DateTimeOffset> FinancialDateTo {get;set;}
    /// <summary>
    /// IncludeBooked is an Optional bool here, and this request has no IsBookedOptions filter.
    /// </summary>
    public Optional<bool> IncludeBooked {get;set;}
    public Optional<IList<int>> InstanceIds {get;set;}
    public Optional<string> InvoiceIdentifierPattern {get;set;}
    public Optional<int> MetadataOrganizationalUnitId { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public Optional<string> RequisitionNumberPattern {get;set;}
}
