/*
 * Result of discarding a sales order, carrying only its outcome code.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscardSalesOrderResult
{
    public DiscardSalesOrderResultCode Code { get; set; }
}
