/*
 * Where a cash register is used, from settlement to register log entries.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterUsageKind
{
    UseInSettlement = 1,
    UseInSale = 2,
    UseInSaleRefund = 3,
    UseInOutgoingExpense = 4,
    UseInAgentProfile = 5,
    UseInRegisterLogEntry = 6,
}
