/*
 * Tells how far a purchase delivery is invoiced: none, partly or fully.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseDeliveryInvoiceState
{
    None = 1,
    PartlyInvoiced = 2,
    FullyInvoiced = 3,
}
