/*
 * Sale discard outcome: success, card payments present, wrong state, or sale missing.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DiscardSaleResultCode
{
    Success = 1,
    HasCreditCardPayments = 2,
    IncorrectState = 3,
    NotExists = 4,
}
