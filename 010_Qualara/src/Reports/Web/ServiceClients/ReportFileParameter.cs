/*
 * Describes one parameter of a report file: its kind, prompt, required flag, and lists of default
 * and valid values. The constructor creates both lists empty, so a new instance never holds null
 * lists. ReportFileParameterDescriptor keeps only the name and prompt text.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;
    using System.Collections.Generic;
    using System.Diagnostics;

    [DebuggerDisplay("ReportFileParameter Id={Id}")]
    public class ReportFileParameter
    {
        public IList<ReportParameterDefaultValue> DefaultValues { get; set; }

        public bool HasDynamicValidValues { get; set; }

        public int Id { get; set; }

        public bool IsRequired { get; set; }

        public string Name { get; set; }

        public ReportParameterKind ParameterTypeKind { get; set; }

        public string PromptText { get; set; }

        public bool PromptUser { get; set; }

        public int ReportId { get; set; }

        public IList<ReportParameterValidValue> ValidValues { get; set; }

        public ReportFileParameter()
        {
            this.DefaultValues = new List<ReportParameterDefaultValue>();
            this.ValidValues = new List<ReportParameterValidValue>();
        }
    }

    public class ReportFileParameterDescriptor
    {
        public string Name { get; set; }
        public string PromptText { get; set; }
    }
}
