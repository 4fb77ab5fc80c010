/*
 * Result codes for adding a purchase order to a purchase delivery, numbered 1 to 6.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum AddPurchaseOrderToPurchaseDeliveryResultCode
    {
        Success = 1,
        NothingToDeliver,
        OrderInvalidState,
        NoPermissionToApproveOrder,
        DifferentOrganizationalUnit,
        DifferentSupplier
    }
}
