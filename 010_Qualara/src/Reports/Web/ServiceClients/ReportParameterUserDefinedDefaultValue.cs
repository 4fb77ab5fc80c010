/*
 * A default value set for a named parameter of one report. It has three nullable slots for a
 * decimal, an int or a string value. ReportId is the report's id, and Report is the report object
 * itself.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;
    using System.Diagnostics;

    [DebuggerDisplay("ReportParameterUserDefinedDefaultValue Id={Id}")]
    public class ReportParameterUserDefinedDefaultValue
    {
        public decimal? DecimalValue { get; set; }

        public int Id { get; set; }

        public int? IntValue { get; set; }

        public string ParameterName { get; set; }

        public Report Report { get; set; }

        public int ReportId { get; set; }

        public string StringValue { get; set; }
    }
}
