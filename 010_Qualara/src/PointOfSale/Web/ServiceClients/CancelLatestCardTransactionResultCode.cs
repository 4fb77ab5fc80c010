/*
 * Card cancel outcome; a missing security code and a wrong one are distinct codes.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CancelLatestCardTransactionResultCode
{
    Success = 1,
    NoConnection = 2,
    SecurityCodeNotDefined = 3,
    SecurityCodeInvalid = 4,
}
