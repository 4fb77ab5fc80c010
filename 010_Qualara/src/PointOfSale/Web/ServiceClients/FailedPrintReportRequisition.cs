/*
 * Describes a report whose print failed: its Id, display name and optional generation result kind.
 */
#nullable enable

using Qualara.Reports.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class FailedPrintReportRequisition
    {
        public string? ReportDisplayName { get; set; }

        public int ReportId { get; set; }

        public GenerateReportResultKind? ResultKind { get; set; }
    }
}
