/*
 * Paged audit-log query for one required host entity id. Count and Offset are required, At is an
 * Optional time range, and IncludeOverallEntryCount is a nullable bool.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderAuditLogsRequest : IRequest, IGetEntryPageRequestBase
{
	public Optional<Range<DateTimeOffset?>> At { get; set; }
	public required int Count { get; set; }
	public required int HostEntityId { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
}
