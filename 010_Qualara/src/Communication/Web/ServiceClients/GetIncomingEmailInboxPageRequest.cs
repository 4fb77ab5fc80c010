/*
 * Asks for one page of incoming email inboxes, with Offset and Count as the slice and SortInfo as
 * the order. Optional filters cover host, user name, last synchronization error text,
 * organizational units, creators and updaters, and created, updated and synchronized times. Only
 * filters that hold a value constrain the query.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailInboxPageRequest : IRequest, IGetEntryPageRequestBase
{
    public GetIncomingEmailInboxPageRequest()
    {
        // The empty list keeps SortInfo non-null from construction onward.
        SortInfo = new List<IncomingEmailInboxSortInfo>();
    }

    /// <inheritdoc />
    public required int Count { get; set; }

    /// <summary>
    /// CreatedAt and UpdatedAt use a Range of nullable DateTimeOffset, while SynchronizedAt uses
    /// NullableDateRangeFilter instead.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<IList<int>> CreatedByUserIds { get; set; }

    public Optional<string> HostPattern { get; set; }

    /// <inheritdoc cref="IGetEntryPageRequestBase.IncludeOverallEntryCount" />
    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<string> LastSynchronizationErrorMessagePattern { get; set; }

    /// <inheritdoc />
    public required int Offset { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    /// <inheritdoc />
    public IList<IncomingEmailInboxSortInfo> SortInfo { get; set; }

    /// <summary>
    /// The filter for SynchronizedAt property of the IncomingEmailInbox.SynchronizationInfo.
    /// </summary>
    public Optional<NullableDateRangeFilter> SynchronizedAt { get; set; }

    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

    public Optional<IList<int>> UpdatedByUserIds { get; set; }

    public Optional<string> UserNamePattern { get; set; }
}
