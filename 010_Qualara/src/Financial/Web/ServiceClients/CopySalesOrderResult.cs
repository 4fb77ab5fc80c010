/*
 * Copy outcome: a result code, plus nullable failed stock allocations and a nullable sales order
 * reference.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopySalesOrderResult
    {

        public CopySalesOrderResultCode Code { get; set; }

        public FailedStockAllocations? FailedAllocations { get; set; }

        public SalesOrderReference? SalesOrder { get; set; }
    }
}
