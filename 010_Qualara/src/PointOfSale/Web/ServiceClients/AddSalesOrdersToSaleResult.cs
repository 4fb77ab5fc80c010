/*
 * Overall outcome of adding sales orders to a sale, with items for the individual orders.
 */
using System.Collections.Generic;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSalesOrdersToSaleResult
    {
        public bool IsCompleted { get; set; }
        public AddSalesOrdersToSaleResultCode ResultCode { get; set; }
        public IList<AddSalesOrdersToSaleResultItem> ResultItems { get; set; }

        /// <summary>
        /// The constructor starts ResultItems as an empty list, so readers can iterate it without a
        /// null check.
        /// </summary>
        public AddSalesOrdersToSaleResult()
        {
            ResultItems = new List<AddSalesOrdersToSaleResultItem>();
        }
    }
}
