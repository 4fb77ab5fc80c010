/*
 * Outcome of a server report lookup: a result code and a possibly null list of reports.
 */
namespace Qualara.Insights.Web.ServiceClients;

public class GetPowerBiServerReportsResult
{
    public IReadOnlyList<PowerBiServerReport>? Reports { get; set; }
    public GetPowerBiServerReportsResultCode ResultCode { get; set; }
}
