/*
 * Result listing available reports and a DefaultReportId that must be set, though it may be null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSignatureAvailableReportsResult
    {
        public required IList<EntityDescriptor> AvailableReports { get; set; }

        public required int? DefaultReportId { get; set; }
    }
}
