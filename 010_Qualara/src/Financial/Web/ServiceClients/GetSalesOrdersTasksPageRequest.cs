/*
 * Page request for tasks across sales orders: required Count and Offset bound the page, and
 * optional assignee, customer, unit, type, state and date filters narrow it.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    // API usage page: index.html#/task_overview
    public class GetSalesOrdersTasksPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts as an empty list, so a request with no sort entries carries an empty
        /// list rather than null.
        /// </summary>
        public GetSalesOrdersTasksPageRequest()
        {
            SortInfo = new List<SalesOrdersTaskSortInfo>();
        }

        public Optional<int> AssigneeId { get; set; }

        public required int Count { get; set; }

        public Optional<int> CustomerId { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<IList<int>> SalesOrderTypeIds { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public IList<SalesOrdersTaskSortInfo> SortInfo { get; set; }

        public Optional<DateTimeOffset> StartDateFrom { get; set; }

        public Optional<DateTimeOffset> StartDateTo { get; set; }

        public Optional<IList<int>> TaskStateIds { get; set; }

        /// <summary>
        /// TaskStateKind comes from the Qualara.Scheduling.Web.ServiceClients namespace, written
        /// out in full because this file has no using for that namespace.
        /// </summary>
        public Optional<IList<Qualara.Scheduling.Web.ServiceClients.TaskStateKind>> TaskStateKinds { get; set; }

        public Optional<IList<int>> TaskTypeIds { get; set; }
    }
}
