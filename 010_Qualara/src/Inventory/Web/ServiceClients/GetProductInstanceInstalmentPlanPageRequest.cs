/*
 * Paging request for product instance instalment plans, filterable by creation and update time
 * ranges, by the users behind those changes and by name patterns. Offset and Count are required.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceInstalmentPlanPageRequest: IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<IList<int>> CreatedByUserIds { get; set; }
        public Optional<string> DisplayNamePattern { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add sort entries directly;
        /// unlike the filters it is not Optional.
        /// </summary>
        public IList<ProductInstanceInstalmentPlanSortInfo> SortInfo { get; set; } = new List<ProductInstanceInstalmentPlanSortInfo>();
        public Optional<string> SystemNamePattern { get; set; }
        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
        public Optional<IList<int>> UpdatedByUserIds { get; set; }
    }
}
