/*
 * Cancel outcome: success, wrong operation state, or operation not found.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CancelSaleMobilePayOperationResultCode
{
    Success = 1,
    IncorrectOperationState = 2,
    OperationNotExists = 3,
}
