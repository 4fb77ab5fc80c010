/*
 * Paged query for payment link messages, optionally filtered by a creation date range and a list
 * of message states. Its sort list defaults to empty, and IncludeOverallEntryCount stays null
 * unless set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPaymentLinkMessagesPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<Range<DateTimeOffset?>> CreatedDate { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<List<PaymentLinkMessageState>> MessageStates { get; set; }
    public required int Offset { get; set; }
    public IList<PaymentLinkMessageSortInfo> SortInfo { get; set; } = [];
}
