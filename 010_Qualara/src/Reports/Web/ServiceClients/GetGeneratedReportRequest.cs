/*
 * Request for a generated report by id. Unlike the generate command, Parameters is required here,
 * while format, culture and context tag stay Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetGeneratedReportRequest : IRequest
	{
		public Optional<string?> ContextTagSystemName { get; set; }
		public Optional<string?> CultureName { get; set; }
		public Optional<ReportFormat> Format { get; set; }
		public required IReadOnlyList<ReportParameterValue> Parameters { get; set; }
		public required int ReportId { get; set; }
	}
}
