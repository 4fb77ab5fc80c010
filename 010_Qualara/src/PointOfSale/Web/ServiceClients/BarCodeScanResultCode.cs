/*
 * Barcode scan outcome, keeping agent and client connection failures apart from Error.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum BarCodeScanResultCode
{
    Succcess = 1,
    AgentNotConnected = 2,
    ClientsNotConnected = 3,
    Error = 4,
}
