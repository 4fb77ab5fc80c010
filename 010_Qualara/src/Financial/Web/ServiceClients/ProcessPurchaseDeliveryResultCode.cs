/*
 * Gives Success, or EmptyItemQuantity = 2, when processing a purchase delivery.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum ProcessPurchaseDeliveryResultCode
{
    Success = 1,

    EmptyItemQuantity = 2,
}
