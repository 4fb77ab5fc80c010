/*
 * Cash register operation: manual cash drawer opening or settlement.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterOperationType
{
    ManualOpenCashDrawer = 1,
    Settlement = 2,
}
