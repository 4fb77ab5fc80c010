/*
 * Lists the sort keys for purchase deliveries, numbered 1 to 6.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseDeliverySortProperty
{
    Identifier = 1,
    SupplierName = 2,
    Total = 3,
    CreatedAt = 4,
    SupplierReference = 5,
    PurchaseOrderIdentifier = 6,
}
