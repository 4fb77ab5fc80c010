/*
 * Status of a queued report: result kind, nullable error text, file access token and retry delay
 * in seconds.
 */
using System;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetQueuedReportStatusResult
	{
		public string? Error { get; set; }
		public Guid ReportFileAccessToken { get; set; }
		public GetQueuedReportStatusResultKind ResultKind { get; set; }
		public int RetryDelayInSeconds { get; set; }
	}
}
