/*
 * Holds the sales order audit type name and a discard reason length limit of 1000.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SalesOrderConstants
{
    public const string SalesOrderAuditType = "SalesOrder";
    public const int MaxDiscardReasonLength = 1000;
}
