/*
 * Describes one report to attach: the report id, its parameter values, the file name to use and an
 * optional context tag system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Reports.Web.ServiceClients;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class ReportAttachmentSource
    {
        public Optional<string> ContextTagSystemName { get; set; }

        public string FileName { get; set; }

        public IReadOnlyList<ReportParameterValue> Parameters { get; set; }

        public int ReportId { get; set; }
    }
}
