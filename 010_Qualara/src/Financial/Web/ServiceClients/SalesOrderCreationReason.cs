/*
 * Tells why a sales order was created: external conversion or a web shop order.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderCreationReason
{
    ExternalConversion = 1,
    WebShopOrder = 2,
}
