/*
 * An update contract for Report that sets a default value for the parameter named by the required
 * ParameterName. Its decimal, int and string values are each wrapped in Optional.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Core.Contract.Api.Requests;

    public class SetReportParameterDefaultValueModelUpdate : IModelUpdateContract<Report>
    {
        public Optional<decimal?> DecimalValue { get; set; }

        public Optional<int?> IntValue { get; set; }

        public required string ParameterName { get; set; }

        public Optional<string> StringValue { get; set; }
    }
}
