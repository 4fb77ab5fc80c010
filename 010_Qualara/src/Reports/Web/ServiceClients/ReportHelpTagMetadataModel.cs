/*
 * Links a help tag to a report, naming both by system name.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;

    public class ReportHelpTagMetadataModel
    {
        public string HelpTagSystemName { get; set; }
        public string ReportSystemName { get; set; }
    }

}
