/*
 * Main sales order id to invoice, plus an Optional list of other order ids.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrdersToInvoice
    {
        public int MainSalesOrderId { get; set; }

        public Optional<IList<int>> OtherSalesOrderIds { get; set; }
    }
}
