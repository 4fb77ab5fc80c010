/*
 * Paging request for tasks that implements IGetEntryPageRequestBase. Count and Offset are its only
 * required members. Every filter is an Optional wrapper: assignee, date ranges, creator,
 * organizational units, related actors or entity, sales order customer and types, search pattern,
 * and task states, kinds and types. IncludeOverallEntryCount is a plain nullable bool instead, and
 * SortInfo holds the ordering entries.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Assignee and AssigneeUserId are separate Optional members, and nothing in this class
        /// keeps them consistent with each other.
        /// </summary>
        public Optional<Assignee> Assignee { get; set; }
        public Optional<int> AssigneeUserId { get; set; }
        /// <summary>
        /// CompletedAt and InProgressAt use NullableDateRangeFilter, while CreatedAt uses a Range
        /// of nullable DateTimeOffset, so the two kinds of date filter are built differently.
        /// </summary>
        public Optional<NullableDateRangeFilter> CompletedAt { get; set; }
        public required int Count { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<int> CreatedBy { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<NullableDateRangeFilter> InProgressAt { get; set; }
        public required int Offset { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<IList<int>> RelatedActorIds { get; set; }
        /// <summary>
        /// RelatedEntityId and RelatedEntityType are independent Optionals, and this class does not
        /// require them to be set together.
        /// </summary>
        public Optional<int> RelatedEntityId { get; set; }
        public Optional<string> RelatedEntityType { get; set; }
        public Optional<int> SalesOrderCustomerId { get; set; }
        public Optional<IList<int>> SalesOrderTypeIds { get; set; }
        public Optional<string> SearchPattern { get; set; }
        public IList<TaskSortInfo> SortInfo { get; set; }
        /// <summary>
        /// StartDateFrom and StartDateTo are two separate Optional bounds rather than one Range, so
        /// either end can be given on its own.
        /// </summary>
        public Optional<DateTimeOffset> StartDateFrom { get; set; }
        public Optional<DateTimeOffset> StartDateTo { get; set; }
        public Optional<IList<int>> TaskStateIds { get; set; }
        public Optional<IList<TaskStateKind>> TaskStateKinds { get; set; }
        public Optional<IList<int>> TaskTypeIds { get; set; }

        public GetTasksPageRequest()
        {
            // SortInfo starts empty, so callers can add entries straight away without assigning a
            // list.
            SortInfo = new List<TaskSortInfo>();
        }
    }
}
