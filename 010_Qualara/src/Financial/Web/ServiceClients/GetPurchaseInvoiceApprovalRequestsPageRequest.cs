/*
 * Paged query for purchase invoice approval requests. Its Optional filters cover answer and
 * request time ranges, answering, approving and requesting users, ids, organizational units,
 * invoices, orders and states.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceApprovalRequestsPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<Range<DateTimeOffset?>> AnsweredAt { get; set; }
    public Optional<IList<int>> AnsweredByUserIds { get; set; }
    public Optional<IList<int>> ApproverUserIds { get; set; }
    public required int Count { get; set; }
    public Optional<IList<int>> Ids { get; set; }
    /// <summary>
    /// Not required, so it stays null unless a caller sets it.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public Optional<IList<int>> PurchaseInvoiceIds { get; set; }
    public Optional<IList<int>> PurchaseOrderIds { get; set; }
    public Optional<Range<DateTimeOffset?>> RequestedAt { get; set; }
    public Optional<IList<int>> RequestedByUserIds { get; set; }
    /// <summary>
    /// Empty by default, so a request without sorting need not assign it.
    /// </summary>
    public IList<PurchaseInvoiceApprovalRequestSortInfo> SortInfo { get; set; } = [];
    public Optional<IList<PurchaseInvoiceApprovalRequestState>> States { get; set; }
}
