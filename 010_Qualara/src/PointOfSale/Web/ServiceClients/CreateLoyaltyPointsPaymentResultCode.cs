/*
 * Loyalty points payment outcome, including a missing customer and insufficient points.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CreateLoyaltyPointsPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    SaleHasNoCustomer = 3,
    InsufficientPoints = 4,
}
