/*
 * The multi-order variant adds DifferentOrganizationalUnits and DifferentSuppliers, so
 * FoundDuplicates is 7 here instead of 5.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreatePurchaseDeliveryBasedOnPurchaseOrdersResultCode
    {
        Success = 1,
        NothingToDeliver,
        OrderInvalidState,
        NoPermissionToApproveOrder,
        DifferentOrganizationalUnits,
        DifferentSuppliers,
        FoundDuplicates
    }
}
