/*
 * Page request for the audit log entries of one stock draft, named by the required HostEntityId.
 * At may narrow the entries by a range of nullable timestamps.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftAuditLogsPageRequest : IRequest, IGetEntryPageRequestBase
{
	public Optional<Range<DateTimeOffset?>> At { get; set; }
	public required int Count { get; set; }
	public required int HostEntityId { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
}
