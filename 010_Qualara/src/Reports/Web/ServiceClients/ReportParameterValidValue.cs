/*
 * One allowed value of a report parameter: Value is the stored value and Label is the text shown
 * for it.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;
    using System.Diagnostics;

    [DebuggerDisplay("ReportParameterValidValue Id={Id}")]
    public class ReportParameterValidValue
    {
        public int Id { get; set; }

        public string Label { get; set; }

        public string Value { get; set; }
    }
}
