/*
 * Paged request for audit log entries of one host entity, optionally limited to a time range;
 * Offset and Count select the page.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetActionCodeAuditLogsRequest : IRequest, IGetEntryPageRequestBase
	{
		public Optional<Range<DateTimeOffset?>> At { get; set; }
		public required int Count { get; set; }
		public required int HostEntityId { get; set; }
		public bool? IncludeOverallEntryCount { get; set; }
		public required int Offset { get; set; }
	}
}
