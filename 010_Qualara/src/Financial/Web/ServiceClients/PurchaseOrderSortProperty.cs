/*
 * Lists the sort keys for purchase orders, numbered 1 to 5.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseOrderSortProperty
{
    Identifier = 1,
    SupplierName = 2,
    Total = 3,
    SupplierReference = 4,
    CreatedAt = 5,
}
