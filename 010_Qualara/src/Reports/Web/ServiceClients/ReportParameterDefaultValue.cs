/*
 * One default value of a report parameter, held as a string and identified by Id.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;
    using System.Diagnostics;

    [DebuggerDisplay("ReportParameterDefaultValue Id={Id}")]
    public class ReportParameterDefaultValue
    {
        public int Id { get; set; }

        public string Value { get; set; }
    }
}
