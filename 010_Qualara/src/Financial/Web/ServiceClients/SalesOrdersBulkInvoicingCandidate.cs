/*
 * Groups a customer's main sales order with other orders for bulk invoicing; OtherOrders starts
 * empty.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrdersBulkInvoicingCandidate
    {
        public EntityDescriptor? Customer { get; set; }

        public SalesOrder? MainOrder { get; set; }

        public IList<SalesOrder> OtherOrders { get; set; }

        public SalesOrdersBulkInvoicingCandidate()
        {
            OtherOrders = [];
        }
    }
}
