/*
 * Result pairing an IsValid flag with a list of SalesOrderItem entries.
 */
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSalesOrderItemsMissInstancesResult
    {
        public CheckSalesOrderItemsMissInstancesResult()
        {
            // A new result holds an empty list rather than null, while IsValid stays false.
            ItemsWithMissingInstance = new List<SalesOrderItem>();
        }

        public bool IsValid { get; set; }

        public IList<SalesOrderItem> ItemsWithMissingInstance { get; set; }
    }
}
