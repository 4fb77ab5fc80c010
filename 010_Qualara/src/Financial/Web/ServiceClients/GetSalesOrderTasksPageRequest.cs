/*
 * Page request for the tasks of one sales order given by the required SalesOrderId, with Count and
 * Offset bounding the page and optional start date, task state and title filters narrowing it.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    // API usage page: SalesOrderView.html#/stock_id/{id},tab,"tab_sales-order_tasks-view".
    // Gets Sales Order's Sales Order Tasks entities.
    public class GetSalesOrderTasksPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts as an empty list, so a request built with no sort entries carries an
        /// empty list rather than null.
        /// </summary>
        public GetSalesOrderTasksPageRequest()
        {
            SortInfo = new List<SalesOrderTaskSortInfo>();
        }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public required int SalesOrderId { get; set; }

        public IList<SalesOrderTaskSortInfo> SortInfo { get; set; }

        public Optional<DateTimeOffset> StartDateFrom { get; set; }

        public Optional<DateTimeOffset> StartDateTo { get; set; }

        public Optional<IList<int>> TaskStateIds { get; set; }

        public Optional<string> TitlePattern { get; set; }
    }
}
