/*
 * Places where an action code can be used, numbered from 1.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum ActionCodeUsageKind
    {
        UseInManufacturerCustomerSettings = 1,
        UseInSalesOrderItemContraAccount,
        UseInInvoiceItemContraAccount
    }
}
