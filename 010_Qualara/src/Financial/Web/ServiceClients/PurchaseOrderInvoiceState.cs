/*
 * Tells how far a purchase order is invoiced: none, partly or fully.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseOrderInvoiceState
{
    None = 1,
    PartlyInvoiced = 2,
    FullyInvoiced = 3,
}
