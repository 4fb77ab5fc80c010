/*
 * Outcome of generating a report: the result kind, the queued operation id, the status check delay
 * in seconds, and a nullable list of missing required parameters.
 */
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GenerateReportResult
	{
		public IReadOnlyList<ReportFileParameterDescriptor>? MissingRequiredParameters { get; set; }
		public int QueuedOperationId { get; set; }
		public GenerateReportResultKind ResultKind { get; set; }
		public int StatusCheckDelayInSeconds { get; set; }
	}
}
