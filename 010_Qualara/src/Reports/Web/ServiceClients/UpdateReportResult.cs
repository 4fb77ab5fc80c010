/*
 * The result of a report update: a validation kind plus lists of errors and warnings. The
 * constructor creates both lists empty.
 */
namespace Qualara.Reports.Web.ServiceClients;

using System.Collections.Generic;

public class UpdateReportResult
{
    public IList<ReportValidationError> ValidationErrors { get; set; }

    public ReportValidationKind ValidationResult { get; set; }

    public IList<ReportValidationWarning> Warnings { get; set; }

    public UpdateReportResult()
    {
        this.ValidationErrors = new List<ReportValidationError>();
        this.Warnings = new List<ReportValidationWarning>();
    }
}
