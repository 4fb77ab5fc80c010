/*
 * Paging request for VAT settlements. Only Count and Offset are required. The filters are all
 * Optional: six date ranges over nullable DateTimeOffset, creator user ids, states, error-info and
 * transaction-id patterns, and a metadata record id. SortInfo is a plain list that the constructor
 * creates empty.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetVatSettlementPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    /// <summary>
    /// Each date filter wraps a Range whose type argument is nullable, so a bound may hold null,
    /// unlike the non-nullable Range in the calendar request.
    /// </summary>
    public Optional<Range<System.DateTimeOffset?>> CreatedAt { get; set; }
    public Optional<IList<int>> CreatedByUserIds { get; set; }
    public Optional<string> ErrorInfoPattern { get; set; }
    public Optional<Range<System.DateTimeOffset?>> FromDate { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<int> MetadataRecordId { get; set; }
    public required int Offset { get; set; }
    public Optional<Range<System.DateTimeOffset?>> SentAt { get; set; }
    public IList<VatSettlementSortInfo> SortInfo { get; set; }
    public Optional<IList<VatSettlementState>> States { get; set; }
    public Optional<Range<System.DateTimeOffset?>> ToDate { get; set; }
    public Optional<Range<System.DateTimeOffset?>> TransactionDate { get; set; }
    public Optional<string> TransactionIdPattern { get; set; }
    public Optional<Range<System.DateTimeOffset?>> UpdatedAt { get; set; }

    public GetVatSettlementPageRequest()
    {
        // Starting SortInfo as an empty list lets callers append sort entries without allocating
        // one. A setter call can still replace it, including with null.
        SortInfo = new List<VatSettlementSortInfo>();
    }
}
