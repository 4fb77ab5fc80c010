/*
 * Outcome of discarding a loyalty points payment, including a points balance mismatch.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DiscardLoyaltyPointsPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    SalePaymentNotExists = 3,
    AlreadyCanceled = 4,
    PointsBalanceMismatch = 5,
}
