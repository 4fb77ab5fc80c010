/*
 * Cancelling a stock consumption recalculation: success or incorrect state.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CancelRecalculateStockConsumptionResultCode
{
    Success = 1,
    IncorrectState = 2,
}
