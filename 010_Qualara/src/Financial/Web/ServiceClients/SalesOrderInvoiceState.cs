/*
 * Tells how far a sales order is invoiced: none, partly or fully.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderInvoiceState
{
    None = 1,
    PartlyInvoiced = 2,
    FullyInvoiced = 3,
}
