/*
 * Pairs a parameter name with its ParameterValue.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;

    public class ReportParameterValue
    {
        public string Name { get; set; }

        public ParameterValue Value { get; set; }
    }
}
