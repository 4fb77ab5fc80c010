/*
 * Flags for purchase order parts; Basic is 0 and PurchaseOrderItems adds bit 1.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum PurchaseOrderProperties
{
    Basic = 0,
    PurchaseOrderItems = 1,
}
