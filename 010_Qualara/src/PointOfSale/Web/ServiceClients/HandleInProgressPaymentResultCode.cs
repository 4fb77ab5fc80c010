/*
 * Outcome of handling a payment still in progress, including an owner-state failure.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum HandleInProgressPaymentResultCode
{
    Success = 1,
    NotExists = 2,
    NotInProgress = 3,
    IncorrectOwnerState = 4,
}
