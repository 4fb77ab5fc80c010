/*
 * Outcome of creating a report: a report id that may be null, a validation result kind and a list
 * of validation errors.
 */
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateReportResult
	{
		public int? ReportId { get; set; }
		public IList<ReportValidationError> ValidationErrors { get; set; }
		public ReportValidationKind ValidationResult { get; set; }

		public CreateReportResult()
		{
			// The error list starts empty, never null.
			ValidationErrors = new List<ReportValidationError>();
		}
	}
}
