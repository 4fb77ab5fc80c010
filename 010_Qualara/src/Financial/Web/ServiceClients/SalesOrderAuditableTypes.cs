/*
 * Holds audit type names for sales order items and task references, equal to the member names.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SalesOrderAuditableTypes
{
    public const string SalesOrderItem = "SalesOrderItem";
    public const string SalesOrderTaskReference = "SalesOrderTaskReference";
}
