/*
 * Three flow kinds numbered 1 to 3. Zero names no kind.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SettlementAccountingFlowKind
{
    Main = 1,
    
    StockConsumption = 2,
    
    Rebook = 3,
}
