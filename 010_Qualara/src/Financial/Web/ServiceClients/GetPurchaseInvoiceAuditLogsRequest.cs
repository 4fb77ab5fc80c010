/*
 * Paged audit log query for one required host entity id, with an Optional time range and no sort
 * list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceAuditLogsRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<Range<DateTimeOffset?>> At { get; set; }
    public required int Count { get; set; }
    public required int HostEntityId { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
}
