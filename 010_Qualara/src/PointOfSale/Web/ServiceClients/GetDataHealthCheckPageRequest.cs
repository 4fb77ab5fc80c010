/*
 * Requests one page of data health checks, filterable by display name, description and system name
 * patterns and by creation, update, next-perform and performed-by-job date ranges, ordered by
 * SortInfo.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetDataHealthCheckPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts empty, so it is not null on a new request and sort keys can be appended
        /// without creating the list.
        /// </summary>
        public GetDataHealthCheckPageRequest()
        {
            SortInfo = new List<DataHealthCheckSortInfo>();
        }

        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<string> DescriptionPattern { get; set; }

        public Optional<string> DisplayNamePattern { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<Range<DateTimeOffset?>> NextPerformDate { get; set; }

        public required int Offset { get; set; }

        public Optional<Range<DateTimeOffset?>> PerformedByJobAt { get; set; }

        public IList<DataHealthCheckSortInfo> SortInfo { get; set; }

        public Optional<string> SystemNamePattern { get; set; }

        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
    }
}
