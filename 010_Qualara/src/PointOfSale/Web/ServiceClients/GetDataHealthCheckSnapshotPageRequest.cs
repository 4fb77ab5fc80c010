/*
 * Requests one page of data health check snapshots, filterable by creation date range, health
 * check Ids, postponed state and organizational units, ordered by SortInfo.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetDataHealthCheckSnapshotPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts as an empty list, so a new request has no null sort list and keys can be
        /// added directly.
        /// </summary>
        public GetDataHealthCheckSnapshotPageRequest()
        {
            SortInfo = new List<DataHealthCheckSnapshotSortInfo>();
        }

        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<IList<int>> HealthCheckIds { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<BoolFilterOptions> IsPostponed { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public IList<DataHealthCheckSnapshotSortInfo> SortInfo { get; set; }
    }
}
