/*
 * Label generation outcome: success, agent not connected, or printer name missing.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum GenerateExchangeLabelsResultCode
{
    Success = 1,
    AgentNotConnected = 2,
    PrinterNameNotDefined = 3,
}
