/*
 * Page request for notification actions, with required Offset and Count and Optional-wrapped
 * filters on completed state, action type system name, active-since range and organizational
 * units.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetNotificationActionsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<BoolFilterOptions> CompletedState { get; set; }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<string?> NotificationActionTypeSystemName { get; set; }

        public Optional<Range<DateTimeOffset?>> NotificationActiveSinceRange { get; set; }

        public required int Offset { get; set; }

        /// <summary>
        /// The wrapped List&lt;int&gt; is itself nullable here, unlike the unit-id lists in the
        /// incomplete-notification requests.
        /// </summary>
        public Optional<List<int>?> OrganizationalUnitIds { get; set; }

        public IList<NotificationActionSortInfo> SortInfo { get; set; }

        public GetNotificationActionsPageRequest()
        {
            // SortInfo starts as an empty list rather than null.
            SortInfo = new List<NotificationActionSortInfo>();
        }
    }
}
