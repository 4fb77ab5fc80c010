/*
 * Result holding one page of sales order task infos and a nullable OverallEntryCount.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    // Usage page: index.html#/task_overview
    // API SalesOrders/Tasks
    public class GetSalesOrdersTasksPageResult : IPageResult<SalesOrderTaskInfo>
    {
        /// <summary>
        /// Entries starts empty, so a new result holds no entries rather than null.
        /// </summary>
        public GetSalesOrdersTasksPageResult()
        {
            Entries = new List<SalesOrderTaskInfo>();
        }

        public IList<SalesOrderTaskInfo> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
