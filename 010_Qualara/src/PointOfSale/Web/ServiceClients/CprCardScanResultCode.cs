/*
 * CprCardScan outcome: success, error, or agent not connected.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CprCardScanResultCode
{
    Success = 1,
    Error = 2,
    AgentNotConnected = 3,
}
