/*
 * Push payload for an agent profile that lists report print requisitions alongside the
 * requisitions that failed.
 */
using Qualara.Core.Contract.Api.Push;
using Qualara.Reports.Web.ServiceClients;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintReportsMessagePayload : IPushMessagePayload
{
    public int AgentProfileId { get; set; } // cannot be optional

    public List<FailedPrintReportRequisition> FailedPrintReportRequisitions { get; set; }

    public List<PrintReportRequisition> PrintReportRequisitions { get; set; }

    public PrintReportsMessagePayload()
    {
        FailedPrintReportRequisitions = new List<FailedPrintReportRequisition>();
        PrintReportRequisitions = new List<PrintReportRequisition>();
    }
}
