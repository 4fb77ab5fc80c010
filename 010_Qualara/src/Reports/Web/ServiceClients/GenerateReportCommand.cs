/*
 * Command to generate the report with the required ReportId, returning a GenerateReportResult.
 * Format, culture, context tag, parameters and draft creation are all wrapped in Optional, so a
 * caller sets only those it needs.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GenerateReportCommand : ICommandWithResult<GenerateReportResult>
	{
		public Optional<string?> ContextTagSystemName { get; set; }
		public Optional<bool> CreateQueueItemAsDraft { get; set; }
		public Optional<string?> CultureName { get; set; }
		public Optional<ReportFormat> Format { get; set; }
		public Optional<IReadOnlyList<ReportParameterValue>> Parameters { get; set; }
		public required int ReportId { get; set; }
	}
}
