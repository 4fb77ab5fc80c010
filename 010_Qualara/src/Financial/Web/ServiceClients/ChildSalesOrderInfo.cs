/*
 * Pairs a sales order id with a flag saying whether it has children.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChildSalesOrderInfo
    {

        public bool HasChildren { get; set; }
        
        public int SalesOrderId { get; set; }
    }
}
