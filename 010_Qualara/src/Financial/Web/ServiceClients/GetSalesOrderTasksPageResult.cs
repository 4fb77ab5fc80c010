/*
 * Result holding one page of sales order task references together with a nullable
 * OverallEntryCount.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Usage page: SalesOrderView.html#/stock_id/{id},tab,"tab_sales-order_tasks-view"
    /// API SalesOrders/Tasks/Page
    /// </summary>
    public class GetSalesOrderTasksPageResult : IPageResult<SalesOrderTaskReference>
    {
        /// <summary>
        /// Entries starts as an empty list, so a freshly built result holds no entries rather than
        /// null.
        /// </summary>
        public GetSalesOrderTasksPageResult()
        {
            Entries = new List<SalesOrderTaskReference>();
        }

        public IList<SalesOrderTaskReference> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
