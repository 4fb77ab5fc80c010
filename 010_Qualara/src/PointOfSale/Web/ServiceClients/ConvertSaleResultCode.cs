/*
 * Sale conversion outcome, including existing payments and a missing customer.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum ConvertSaleResultCode
{
    Success = 1,
    HasPayments = 2,
    IncorrectState = 3,
    NotExists = 4,
    CustomerMissing = 5,
    ConvertTargetCreateError = 6,
}
