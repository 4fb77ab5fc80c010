/*
 * An IMessage reporting a generated report. It carries the report and queue item ids, the format,
 * a Guid access token for the file, the parameter values used, the report's tag system names, and
 * the tenant. The constructor creates ParameterValues and ReportTagSystemNames empty, so a new
 * instance never holds null lists.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Localization;
    using Qualara.Core.Contract.Api.Messaging;
    using Qualara.Core.Contract.Api.System;
    using Qualara.Reports.Web.ServiceClients;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Qualara.Core.Contract.Api.System.Tenant;

    public class ReportGeneratedMessage : IMessage
    {
		public DateTimeOffset CreatedAt { get; set; }

		public string EventType { get; set; }

		public ReportFormat ReportFormat { get; set; }

		public Guid ReportFileAccessToken { get; set; }

        public string ReportDisplayName { get; set; }

        public List<ReportParameterValue> ParameterValues { get; set; }

        public int ReportId { get; set; }

        public int ReportQueuedItemId { get; set; }

        public List<string> ReportTagSystemNames { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }

        public TenantDescriptor Tenant { get; set; }

        public ReportGeneratedMessage()
        {
            this.ParameterValues = new List<ReportParameterValue>();
            this.ReportTagSystemNames = new List<string>();
        }

    }

}
