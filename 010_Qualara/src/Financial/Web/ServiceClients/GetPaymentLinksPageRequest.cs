/*
 * Paged query for payment links with Optional filters on creation date range, link states and
 * related entities. Its sort list starts empty, and IncludeOverallEntryCount stays null unless a
 * caller sets it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPaymentLinksPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<Range<DateTimeOffset?>> CreatedDate { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<List<PaymentLinkState>> LinkStates { get; set; }
    public required int Offset { get; set; }
    public Optional<PaymentLinksRelatedEntitiesFilter> RelatedEntitiesFilter { get; set; }
    public IList<PaymentLinkSortInfo> SortInfo { get; set; } = [];
}
