/*
 * Automatic payment outcome: Success or SuccessAndComplete, both of them successes.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AutomaticPaymentResult
{
    Success = 1,
    SuccessAndComplete = 2,
}
